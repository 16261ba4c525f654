using System;

namespace calvoDor.ProFi.Business
{
	/// <summary>
	/// Summary description for clsDownloadUtility
	/// </summary>
	public class clsDownloadUtility
	{

		#region Routines
		/// <summary>
		/// Download a specific file from a given web server.
		/// </summary>
		/// <param name="sURL">URL to the web server</param>
		/// <param name="sPath">Full local path to the downloaded file</param>
		/// <returns>The error message, empty when the download succeeded.</returns>
		public static string DownloadFile(string sURL, string sPath)
		{
			// Errors are returned as text and never thrown; an empty string means success.
			string sError = "";
			System.IO.Stream rsIn = null;
			System.IO.Stream rsOut = null;

			try
			{
				System.Net.WebRequest Request = System.Net.WebRequest.Create(sURL);
				System.Net.WebResponse Response = Request.GetResponse();

				rsIn = Response.GetResponseStream();
				rsOut = System.IO.File.Create(sPath);

				int iBytesRead;
				// The response is copied in 10240-byte chunks, so the whole file is never held in
				// memory.
				byte[] buffer = new byte[10240];

				while (true)
				{
					//read from source
					iBytesRead = rsIn.Read(buffer, 0, buffer.Length);

					// Read returns 0 only at end of stream. A shorter non-zero read is normal and
					// is written as it is.
					if (iBytesRead == 0)
						break;
					//write to output
					rsOut.Write(buffer, 0, iBytesRead);
				}


			}
			catch (System.Exception err)
			{
				sError = err.Message;
			}
			finally
			{
				// If the request failed, both streams are still null. The exceptions from closing
				// them are swallowed or ignored, and the earlier message is kept.
				try
				{
					rsIn.Close();
				}

				catch
				{
				}

				try
				{
					rsOut.Close();
				}

				catch (System.Exception err)
				{
					// A close failure is reported only when nothing failed before, so the first
					// error wins.
					if (sError == "")
						sError = err.Message;
				}				
			}

			return sError;

		}
		#endregion
	}
}
