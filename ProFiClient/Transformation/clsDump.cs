/*
 * Both Dump overloads have empty bodies, so any call returns at once without output.
 */
namespace calvoDor.ProFi.Transformation
{
    public class clsDump
    {
        public static void Dump(string sCaption, byte[] aTextData, System.Text.Encoding oEncoding)
        {
        }

        public static void Dump(string sCaption, string sFileName)
        {
        }
    }
}
