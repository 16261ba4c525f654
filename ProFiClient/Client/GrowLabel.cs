/*
 * Keeps a label's height equal to what its text needs when wrapped at the label's current width,
 * measuring again after each text, font or size change. Setting Height raises a size change of its
 * own, so a flag stops that change from measuring again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace calvoDor.ProFi.Client
{
    /// <summary>
    /// Label of a fixed width whose height follows its text, wrapped at that width.
    /// </summary>
    public class GrowLabel : Label
    {
        /// <summary>
        /// Set while Grow assigns Height, so the OnSizeChanged raised by that assignment returns at
        /// once.
        /// </summary>
        private bool m_bGrowing;

        private void Grow()
        {
            // With AutoSize on, the base label sizes itself, so nothing is measured.
            if (AutoSize || m_bGrowing)
                return;
            m_bGrowing = true;
            // The width is fixed and the height bound is int.MaxValue, so WordBreak wraps the text
            // at the label's width and the measured height covers every wrapped line.
            Height = TextRenderer.MeasureText(Text, Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak).Height;
            m_bGrowing = false;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Grow();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Grow();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Grow();
        }
    }
}
