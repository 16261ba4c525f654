using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace calvoDor.ProFi.Business
{
	/// <summary>
	/// Summary description for fnWebsiteThumbnail.
	/// </summary>
	public class clsWebsiteThumbnailImage
	{

		#region delegate & event declaration
		public event BeginSearchEventHandler OnBeginSearch;
		public event EndSearchEventHandler OnEndSearch;		
		public event SearchCompletedEventHandler onSearchCompleted;
		
		#endregion 

		#region private variables

		private Bitmap m_Bitmap;				
		private bool m_bWasCompleted;
		private bool m_bStop;
		private bool m_bIsStoped;
		private Thread m_thread;
		private string m_sQueryID;
		private string m_sResultID;
		private ArrayList m_arlItemList;
		private string m_Url;
		private int m_ThumbnailWidth;
		private int m_ThumbnailHeight;
		private int m_BrowserWidth;
		private int m_BrowserHeight;
		#endregion

		#region constructors

		public clsWebsiteThumbnailImage(string Url, int BrowserWidth, int BrowserHeight, int ThumbnailWidth, int ThumbnailHeight)
		{
			m_Url = Url;
			m_BrowserWidth = BrowserWidth;
			m_BrowserHeight = BrowserHeight;
			m_ThumbnailHeight = ThumbnailHeight;
			m_ThumbnailWidth = ThumbnailWidth;
		}

		public clsWebsiteThumbnailImage()
		{
		}

		#endregion

		#region Set/Get Properties

		/// <summary>
		/// The same flag that StopRunning sets. The wait loop polls it.
		/// </summary>
		public bool ThreadStopStatus
		{
			get
			{
				return m_bStop;
			}
			set
			{
				m_bStop = value;
			}
		}

		/// <summary>
		/// Set only when a run finishes with the stop flag raised.
		/// </summary>
		public bool IsStoped
		{
			get
			{
				return m_bIsStoped;
			}
		}

		public Thread  THBThread
		{
			get
			{
				return m_thread;
			}
			set
			{
				m_thread = value;
			}
		}

		public string QueryID
		{
			get
			{
				return m_sQueryID;
			}
			set
			{
				m_sQueryID = value;
			}
		}

		public string ResultID
		{
			get
			{
				return m_sResultID;
			}
			set
			{
				m_sResultID = value;
			}
		}

		public ArrayList ItemList
		{
			set
			{
				m_arlItemList = value;
			}
		}

		/// <summary>
		/// Website URL
		/// </summary>
		public string Url
		{
			get	{ return m_Url;	}
			set { m_Url = value;}
		}

		/// <summary>
		/// Thumbnail Width
		/// </summary>
		public int ThumbnailWidth
		{
			get	{ return m_ThumbnailWidth; }
			set	{ m_ThumbnailWidth = value;	}
		}

		/// <summary>
		/// Thumbnail Height
		/// </summary>
		public int ThumbnailHeight
		{
			get	{ return m_ThumbnailHeight;	}
			set	{m_ThumbnailHeight = value;}
		}

		/// <summary>
		/// Browser Width
		/// </summary>
		public int BrowserWidth
		{
			get { return m_BrowserWidth;}
			set { m_BrowserWidth = value;}
		}

		/// <summary>
		/// Browser Height
		/// </summary>
		public int BrowserHeight
		{
			get {return m_BrowserHeight;}
			set {m_BrowserHeight = value;}
		}

		#endregion

		/// <summary>
		/// Creates the thumbnail of the website and raises the search events.
		/// </summary>
		public void GenerateWebSiteThumbnailImage()
		{
			
			// A null or empty URL does nothing and raises no events.
			if (m_Url != null && m_Url != "")
			{
				if (this.OnBeginSearch != null)
					this.OnBeginSearch(m_sQueryID,m_sResultID);
				_GenerateWebSiteThumbnailImage();
				// A stopped run raises neither end event and sets IsStoped.
				if (m_bStop==false)
				{
					if (this.OnEndSearch != null)
						this.OnEndSearch(m_sQueryID,m_sResultID,m_Bitmap);
					if (this.onSearchCompleted != null)
						this.onSearchCompleted(this);
				}
				else
				{
					this.m_bIsStoped=true;
				}
			}
		}

		private void _GenerateWebSiteThumbnailImage()
		{
			// create an browser control
			WebBrowser b = new WebBrowser();

			// suppress script errors
			b.ScriptErrorsSuppressed = true;
			
			b.AllowNavigation = false;
			b.AllowWebBrowserDrop = false;
			b.Capture = false;
			b.CausesValidation = false;
			b.WebBrowserShortcutsEnabled = false;
			b.AllowWebBrowserDrop = false;

			// link into the DocumentCompleted event
			b.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WebBrowser_DocumentCompleted);

			// reduce flicker caused by appearing and
			// disappearing of scrollbars
			b.ScrollBarsEnabled = false;
			b.IsWebBrowserContextMenuEnabled = false;

			//start navigate the browser to the website URL
			b.Navigate(m_Url);

			/* Wait for result, if the result is taking 
			 * more time then defined by the TimeSpan 
			 * object < terminate */

			DateTime dtStart = DateTime.Now;
			// After this limit the loop ends and whatever has loaded is still captured, unless
			// stopped.
			TimeSpan tsMax = new TimeSpan(0,0,25);//25 sec
			try
			{
				if(false==m_bStop)
				{					
					while (b.ReadyState != WebBrowserReadyState.Complete && (false==m_bStop))
					{
						if( ((DateTime.Now-dtStart) > tsMax) && (false==m_bStop))
						{
							break;
						}

						// Pumps messages so the control can load and raise DocumentCompleted on
						// this same thread.
						Application.DoEvents();
					}
				}
			}
			catch
			{
				// Any failure counts as a stop, so no capture and no end events follow.
				m_bStop = true;
			}
			finally
			{		
				
				if(b.IsBusy)
					b.Stop();

				// Covers a timeout where DocumentCompleted never fired, so a bitmap still exists.
				if(m_bStop ==false && m_bWasCompleted==false)
				{					
					WebBrowser_DocumentCompleted(b, new WebBrowserDocumentCompletedEventArgs(b.Url));
				}

				b.Dispose();	
			}			
		}

		/// <summary>
		/// DocumentCompleted event handler for the webBrowser control.
		/// takes a screenshot of the webpage & converts it into a thumbnail and stores it in the bitmap of this object.
		/// </summary>
		/// <param name="sender">The webBrowser control.</param>
		/// <param name="e">The event arguments.</param>
		private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{	
			WebBrowser b = (WebBrowser)sender;

			// set the size of the browser control			
			b.ClientSize = new Size(m_BrowserWidth, m_BrowserHeight);			

			// create an empty bitmap
			Bitmap _bitmap;
						
			Rectangle _rect = b.Bounds;			
			// Captured at browser size, then scaled to the thumbnail size without keeping the
			// aspect ratio. For example 1024x768 becomes 200x100 if those are the sizes given.
			_bitmap = new Bitmap(_rect.Width, b.Bounds.Height);

			// bring the control into focus so that DrawToBitmap will work
			b.BringToFront();

			// create the thumbnail
			b.DrawToBitmap(_bitmap, b.Bounds);
			m_Bitmap = (Bitmap) _bitmap.GetThumbnailImage(m_ThumbnailWidth, m_ThumbnailHeight, null, new IntPtr(0));
			_bitmap.Dispose();

			// set a flag so that _GenerateThumbNail knows the thumb has been created
			m_bWasCompleted = true;

		}

		public void StopRunning()
		{
			// Takes effect at the next check of the wait loop.
			m_bStop=true;
		}
	}
}
