/*
 * A list of parameters whose typed Add accepts only clsParameter items.
 */
using System.Collections;


namespace calvoDor.ProFi.Transformation.Parameters
{
	public class clsParameterCollection : ArrayList
	{
		public clsParameterCollection()
		{
		}

		public int Add(clsParameter oItem)
		{
			return base.Add(oItem);
		}
	}
}
