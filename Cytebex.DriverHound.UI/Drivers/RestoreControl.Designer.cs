namespace Cytebex.DriverHound.UI.Drivers {
    partial class RestoreControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.restoreWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // restoreWorker
            // 
            this.restoreWorker.WorkerReportsProgress = true;
            this.restoreWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.restoreWorker_DoWork);
            this.restoreWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.restoreWorker_RunWorkerCompleted);
            // 
            // RestoreControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "RestoreControl";
            this.Size = new System.Drawing.Size(305, 57);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.BackgroundWorker restoreWorker;

    }
}
