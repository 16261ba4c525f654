namespace calvoDor.ProFi.Transformation.HTMLTransform
{
	/// <summary>
	/// HTML parser that writes the page out as XML for the XSLT scripts (HtmlAgilityPack's).
	/// </summary>
	public class HtmlDocument : HtmlAgilityPack.HtmlDocument
	{
	}
}
