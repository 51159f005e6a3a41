/*
 * Static helpers for a WinForms wizard: they fill a combo box with the variant types reported by
 * CPPBridge.CUtils, and turn exceptions into message text or an error dialog. ShowException uses
 * GetErrorMessage, which walks the whole inner-exception chain, while GetMessage and
 * GetShortMessage read only one inner level.
 */
using System;
using System.Windows.Forms;
using CPPBridge;
using System.Collections.Generic;

namespace ConfigWizard
{
    class CUtils
    {
        public static void InitializeComboBox(ComboBox cbx)
        {
            // Clearing first makes repeated calls replace the items instead of appending
            // duplicates.
            cbx.Items.Clear();
            List<object> lstValues = new List<object>();
            CPPBridge.CUtils.GetSupportedTypes(lstValues);
            foreach(object val in lstValues)
            {
                // Each value is unboxed to int, so a non-int entry would throw
                // InvalidCastException.
                cbx.Items.Add(new CComboBoxItem(CPPBridge.CUtils.ConvertVarTypeToString((int)val), (int)val));
            }
        }

        public static void ShowException(Exception ex)
        {
            MessageBox.Show(CUtils.GetErrorMessage(ex),
                             ex.GetType().Name,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Error);
        }
  
        public static string GetErrorMessage(Exception ex)
        {
            string msg = ex.Message;
            // Recursion appends each nested message after a blank line, e.g. outer "A" with inner
            // "B" gives "A\n\nB".
            if (ex.InnerException != null)
                msg = msg + "\n\n" + CUtils.GetErrorMessage(ex.InnerException);
            return msg;
        }
		
 		public static string GetMessage(Exception e)
        {
    	    // Only the outer exception's stack trace is included.
    	    if(e.InnerException != null)
        	    return string.Format("{0}({1})\n{2}", e.Message, e.InnerException.Message, 
                	                                                             e.StackTrace);
        	else
            	return string.Format("{0}\n{1}", e.Message, e.StackTrace);
    	}
    
    	public static string GetShortMessage(Exception e)
    	{
        	if(e.InnerException != null)
        	    return string.Format("{0}({1})", e.Message, e.InnerException.Message);
        	else
            	return string.Format("{0}", e.Message);
		}
    }
}
