/*
 * Exports and imports the driver index through file dialogs: each call shows a save or open
 * dialog, hands the chosen path to a new IndexManager, and turns the outcome into an
 * IndexOperationResult. Both dialogs are created on first use and kept in fields, so repeated
 * calls reuse the same instances. Exceptions from IndexManager are logged and reported as Fail
 * instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cytebex.DriverHound.DriverStore;  
using Cytebex.Utils.Log;
namespace Cytebex.DriverHound.Index.Dialog
{ 
    /// <summary>
    /// Cancelled means the dialog was dismissed; Fail means IndexManager threw and the exception
    /// was logged.
    /// </summary>
    public enum IndexOperationResult { Cancelled = 0, Ok = 1, Fail = 2 }

    public interface IIndexManagerDialog
    {
        IndexOperationResult Export(List<Device> devices); 
        IndexOperationResult Import(out DriverRequest devices);
    }

    public class IndexManagerDialog : IIndexManagerDialog
    {
        private SaveFileDialog _saveDialog;
        private OpenFileDialog _openDialog;

        protected SaveFileDialog SaveDialog
        {
            get
            {
                // Built once and cached; FilterIndex is 1-based, so 2 preselects the second filter
                // pair, the *.xml one.
                if (_saveDialog != null) return _saveDialog;
                _saveDialog = new SaveFileDialog
                                            {
                                                Filter = "All Files (*.*) | *.*|XML Doucemnt (*.xml) | *.xml", 
                                                FilterIndex = 2, 
                                            };

                return _saveDialog;
            }            
        }

        protected OpenFileDialog OpenDialog
        {
            get
            {
                if (_openDialog != null) return _openDialog;
                      
                _openDialog = new OpenFileDialog
                                        {
                                            Filter = "All Files (*.*) | *.*|XML Doucemnt (*.xml) | *.xml", 
                                            FilterIndex = 2, 
                                        };

                return _openDialog;
            }     
        }

        public IndexOperationResult Export(List<Device> devices)
        {
            // Only an OK result leads to an export; any other dialog result returns Cancelled
            // without touching a file.
            if (SaveDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The cached dialog still holds the path just chosen in FileName.
                    new IndexManager().Export(devices, SaveDialog.FileName);                             
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    return IndexOperationResult.Fail;
                }
                return IndexOperationResult.Ok;
            }            
            return IndexOperationResult.Cancelled;
        }

        public IndexOperationResult Import(out DriverRequest devices)
        { 
            // An out parameter must be assigned on every path, so callers get an empty
            // DriverRequest on Cancelled or when Import throws.
            devices = new DriverRequest();
            if (OpenDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    devices = new IndexManager().Import(OpenDialog.FileName); 
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    return IndexOperationResult.Fail;
                }
                return IndexOperationResult.Ok;
            }            
            return IndexOperationResult.Cancelled;
        }
    }
}
