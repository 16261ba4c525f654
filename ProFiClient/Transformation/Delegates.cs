/*
 * Signatures for the transformation events: four carry no data, and the error handler receives an
 * error object and a location string.
 */
namespace calvoDor.ProFi.Transformation
{
	public delegate void clsTransformationSavedEventHandler();
	public delegate void clsTransformationParsedEventHandler();
	public delegate void clsTransformationOnErrorEventHandler(object oError, string sErrorLocation);
	public delegate void clsTransformationResponseReadEventHandler();
	public delegate void clsTransformationRequestSentEventHandler();
}
