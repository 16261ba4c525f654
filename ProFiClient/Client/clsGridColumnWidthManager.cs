/*
 * Stores and restores a DataGridView's column widths under one key per category, in an XML
 * settings file in the user's application data folder. Business.clsGridColumnWidthManager turns
 * the widths into a single string and back, and this class only moves that string between the grid
 * and the file. Failures do not propagate: they go to OnError with the method's name, or are
 * dropped when nobody subscribes.
 */
using System;
using System.Windows.Forms;

namespace calvoDor.ProFi.Client
{
    public delegate void GridColumnWidthManagerOnErrorEventHandler(object oError, string sLocation);

    /// <summary>
    /// Keeps the widths of a result grid's columns per category, in the user's GridColumnWidths.config,
    /// in the string form of the business clsGridColumnWidthManager.
    /// </summary>
    public class clsGridColumnWidthManager
    {
        /// <summary>
        /// The path is built with backslashes, which clsFormConfig turns into the platform
        /// separator when it saves.
        /// </summary>
        private readonly clsFormConfig m_oConfig = new clsFormConfig(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
            "\\Professional Web Orchestra\\GridColumnWidths.config");

        public event GridColumnWidthManagerOnErrorEventHandler OnError;

        public void LoadGridColumnWidths(DataGridView oDGV, string sCategoryID)
        {
            try
            {
                Business.clsGridColumnWidthManager oManager = new Business.clsGridColumnWidthManager(sCategoryID);
                // A category that was never saved reads as null and is imported as an empty
                // string.
                oManager.ImportFromSingleString(m_oConfig.GetNodeValue("Category_" + sCategoryID) ?? "");
                foreach (DataGridViewColumn oColumn in oDGV.Columns)
                {
                    int iWidth = oManager.GetColumnWidth(oColumn.Name);
                    // Only positive widths are applied, so a width of zero or less leaves the
                    // column as it is.
                    if (iWidth > 0)
                        oColumn.Width = iWidth;
                }
            }
            catch (Exception oError)
            {
                if (OnError != null)
                    OnError(oError, "clsGridColumnWidthManager.LoadGridColumnWidths");
            }
        }

        public void SaveGridColumnWidths(DataGridView oDGV, string sCategoryID)
        {
            try
            {
                Business.clsGridColumnWidthManager oManager = new Business.clsGridColumnWidthManager(sCategoryID);
                foreach (DataGridViewColumn oColumn in oDGV.Columns)
                    oManager.SaveColumnWidth(oColumn.Name, oColumn.Width);
                // SetNodeValue overwrites whatever string was stored for this category with the
                // new export.
                m_oConfig.SetNodeValue("Category_" + sCategoryID, oManager.ExportToSingleString());
                // Each save writes the whole settings file to disk.
                m_oConfig.SaveConfig();
            }
            catch (Exception oError)
            {
                if (OnError != null)
                    OnError(oError, "clsGridColumnWidthManager.SaveGridColumnWidths");
            }
        }
    }
}
