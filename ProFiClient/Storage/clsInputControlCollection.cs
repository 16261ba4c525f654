/*
 * Keeps input controls in insertion order and finds them either by position in that order or by
 * tab number and order within the tab.
 */
using System;
using System.Collections;

namespace calvoDor.ProFi.Storage
{
	/// <summary>
	/// Summary description for clsInputControlCollection.
	/// </summary>
	public class clsInputControlCollection
	{
		private ArrayList m_aICC;

		public clsInputControlCollection()
		{
			m_aICC = new ArrayList();
		}
		
		public void AddInputControl(clsInputControl ic)
		{
			m_aICC.Add(ic);
		}

		public int NumberOfControls()
		{
			return m_aICC.Count;
		}
		public int NumberOfControls(int tab)
		{
			int n = 0;
			foreach(Object o in m_aICC)
			{
				if((o as clsInputControl).GetTabNumber() == tab)
				{
					n++;
				}
			}
			return n;
		}

		public clsInputControl GetControlByOrder(int tab,int i)
		{
			clsInputControl ic = null;
			foreach(Object o in m_aICC)
			{
				// The loop does not stop at a match, so when two controls share tab and order, the
				// last one added wins; null means none matched.
				if((o as clsInputControl).GetTabNumber() == tab && (o as clsInputControl).GetControlOrder() == i)
				{
					ic = (o as clsInputControl);
				}
			}
			return ic;
		}
		public clsInputControl GetControlByArrayIndex(int i)
		{
			return m_aICC[i] as clsInputControl;
		}
	}
}
