using System;
using System.Text;

namespace calvoDor.ProFi.Business
{
    /// <summary>
    /// Wraps occurrences of a text in marker codes where they fall outside HTML tags, and removes
    /// those markers again. The buffer is edited in place.
    /// </summary>
    public class clsHtmlHighlightManager
    {
        protected StringBuilder m_sbHtmlCode = new StringBuilder();
        protected bool m_bCaseSensitive;

        /// <summary>
        /// Html code for highlightning
        /// </summary>
        public string HtmlCode
        {
            get { return m_sbHtmlCode.ToString(); }
            // Replaces the whole buffer content.
            set { m_sbHtmlCode.Remove(0, m_sbHtmlCode.Length); m_sbHtmlCode.Append(value); }
        }

        public bool CaseSensitive
        {
            get { return m_bCaseSensitive; }
            set { m_bCaseSensitive = value; }
        }

        public clsHtmlHighlightManager()
        {

        }

        /// <summary>
        /// Highlights a text in the HtmlCode
        /// </summary>
        /// <param name="sTextToHighlight"></param>
        /// <param name="sCodeBefore"></param>
        /// <param name="sCodeAfter"></param>
        /// <returns></returns>
        public bool Highlight(string sTextToHighlight, string sCodeBefore, string sCodeAfter)
        {
            bool bHighlighted=false;

            // An empty text would match at every position. It returns false without searching.
            if (String.IsNullOrEmpty(sTextToHighlight))
                return bHighlighted;

            int iIndex = 0;
            int iStartIndex = 0;

            while (iIndex != -1)
            {
                // In the case-insensitive branch, the index found in the lowered copy is then used
                // on the original buffer.
                if (m_bCaseSensitive)
                    iIndex = m_sbHtmlCode.ToString().IndexOf(sTextToHighlight, iStartIndex);
                else
                    iIndex = m_sbHtmlCode.ToString().ToLower().IndexOf(sTextToHighlight.ToLower(), iStartIndex);

                if (iIndex != -1)
                {
                    // check for HTML code
                    int iNextOpeningAngleIndex = m_sbHtmlCode.ToString().IndexOf("<", iIndex + sTextToHighlight.Length);
                    int iNextClosingAngleIndex = m_sbHtmlCode.ToString().IndexOf(">", iIndex + sTextToHighlight.Length);

                    if ((iNextOpeningAngleIndex >= 0 && iNextClosingAngleIndex >= 0 && iNextClosingAngleIndex < iNextOpeningAngleIndex) || (iNextClosingAngleIndex >= 0 && iNextOpeningAngleIndex == -1))
                        iStartIndex = iIndex + 1;
                    else
                    {
                        // check if its not replacement of before replaced text
                        int iCodeBeforeIndex = iIndex - sCodeBefore.Length;

                        // A match already preceded by sCodeBefore is left alone, so calling
                        // Highlight twice does not wrap it again.
                        if (iCodeBeforeIndex >= 0 && m_sbHtmlCode.ToString().Substring(iCodeBeforeIndex, sCodeBefore.Length) == sCodeBefore)
                            iStartIndex = iIndex + 1;
                        else
                        {
                            m_sbHtmlCode.Insert(iIndex, sCodeBefore);
                            // The closing code goes after the text, shifted by the inserted
                            // opening code. For example, a match at 10 with an opening code of
                            // length 3 and a text of length 4 puts it at 17.
                            m_sbHtmlCode.Insert(iIndex + sCodeBefore.Length + sTextToHighlight.Length, sCodeAfter);
                            bHighlighted = true;
                            // Searching resumes past the closing code, so the inserted markers are
                            // never searched again.
                            iStartIndex = iIndex + sCodeBefore.Length + sTextToHighlight.Length + sCodeAfter.Length;
                        }
                    }
                }
            }

            // True when at least one occurrence was wrapped.
            return bHighlighted;
        }

        /// <summary>
        /// Removes highlight formatting from the HtmlCode
        /// </summary>
        /// <param name="sTextToUnhighlight"></param>
        /// <param name="sCodeBefore"></param>
        /// <param name="sCodeAfter"></param>
        public void Unhighlight(string sTextToUnhighlight, string sCodeBefore, string sCodeAfter)
        {
            int iIndex = 0;
            int iStartIndex = 0;

            // Only the exact sequence sCodeBefore + text + sCodeAfter is removed. Case handling
            // follows CaseSensitive.
            while (iIndex != -1)
            {
                if (m_bCaseSensitive)
                    iIndex = m_sbHtmlCode.ToString().IndexOf(sCodeBefore + sTextToUnhighlight + sCodeAfter, iStartIndex);
                else
                    iIndex = m_sbHtmlCode.ToString().ToLower().IndexOf((sCodeBefore + sTextToUnhighlight + sCodeAfter).ToLower(), iStartIndex);

                if (iIndex != -1)
                {
                    m_sbHtmlCode.Remove(iIndex, sCodeBefore.Length);
                    // After sCodeBefore is removed, the text starts at iIndex, so sCodeAfter sits
                    // at iIndex plus the text length.
                    m_sbHtmlCode.Remove(iIndex + sTextToUnhighlight.Length, sCodeAfter.Length);
                    // Searching restarts at the same index, because the buffer shrank under it.
                    iStartIndex = iIndex;
                }
                else
                    break;
            }
        }
    }
}
