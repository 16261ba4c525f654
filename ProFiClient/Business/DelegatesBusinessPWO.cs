using System.Drawing;

namespace calvoDor.ProFi.Business
{
    using calvoDor.ProFi.SearchEngine;

    /// <summary>
    /// handling události, která startuje pokud se process updaterů iniciuje
    /// </summary>
    /// <param name="sResult">výsledek</param>
    public delegate void delUpdaterInitialized(string sResult);

    /// <summary>
    /// handling pro událost ukončení updateru
    /// </summary>
    public delegate void delUpdateFinished();


    /// <summary>
    /// handling pro událost kdy updater dokončil zpracování souboru
    /// </summary>
    /// <param name="oMessage">zpráva</param>
    public delegate void delUpdatedAFile(object oMessage);

    public delegate void delQueryManagerOnErrorEventHandler(object oError, string sLocation);

    #region Thumbnails

    /// <summary>
    /// The begin and end handlers share the same two IDs, so a subscriber can match an end event to
    /// its begin event.
    /// </summary>
    public delegate void BeginSearchEventHandler(string QueryID, string sResultID);
    public delegate void EndSearchEventHandler(string QueryID, string sResultID, Bitmap oBitmap);

    /// <summary>
    /// Event handler for raising events of completed search for web preview
    /// </summary>
    /// <param name="oThb">thumb object</param>

    public delegate void SearchCompletedEventHandler(clsWebsiteThumbnailImage oThb);


    /// <summary>
    /// The begin and refresh handlers share query and record IDs in the same order. Swapping
    /// parameters would still compile but would mix up the IDs.
    /// </summary>
    public delegate void delBeginThumbnailEventHandler(string sQueryID, string sRecordID);
    public delegate void delRefreshEventHandler(string sQueryID, string sRecordID, Bitmap img);

    #endregion

    /// <summary>
    /// The progress and end handlers form a pair. Changing either signature breaks every subscribed
    /// handler.
    /// </summary>
    public delegate void delProgressBuildingDataTableEventHandler(int iCounter, int iNumber);
    public delegate void delEndBuildingDataTableEventHandler();
}
