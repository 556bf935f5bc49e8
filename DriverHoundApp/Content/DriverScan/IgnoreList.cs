/*
 * Hosts an IgnoreListControl that fills the whole content area and points it at the ignores file
 * path from AppPathes. The Load handler sets a flag, and the VisibleChanged handler calls DataBind
 * only when that flag is set and the content is visible. As a result, the list reloads from the
 * file each time the content is shown again after its first load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cytebex.DriverHound.UI;
using Cytebex.Utils.UILib;
using DriverHoundApp.Properties;
using Cytebex.DriverHound.Configuration;

namespace DriverHoundApp.Content.DriverScan
{
    /// <summary>
    /// This content is used for maintaining the Ignore List.
    /// </summary>
    public class IgnoreList : ContentControl
    {
		private IContainer components;
		private IgnoreListControl ignoreListControl1;
		/// <summary>
		/// Set once by the Load handler and never cleared. It keeps VisibleChanged events raised
		/// before Load from calling DataBind.
		/// </summary>
		bool _isLoaded;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager( typeof( IgnoreList ) );
			this.ignoreListControl1 = new IgnoreListControl();
			this.SuspendLayout();
			// 
			// ignoreListControl1
			// 
			this.ignoreListControl1.Code = null;
			this.ignoreListControl1.Dock = DockStyle.Fill;
			this.ignoreListControl1.IgnoresFileName = null;
			this.ignoreListControl1.Location = new Point( 0, 0 );
			this.ignoreListControl1.Name = "ignoreListControl1";
			this.ignoreListControl1.Selections = ( (Dictionary<string, string>)( resources.GetObject( "ignoreListControl1.Selections" ) ) );
			this.ignoreListControl1.Size = new Size( 150, 150 );
			this.ignoreListControl1.TabIndex = 0;
			// 
			// IgnoreList
			// 
			this.AutoScaleDimensions = new SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add( this.ignoreListControl1 );
			this.Name = "IgnoreList";
			this.Load += new EventHandler( this.IgnoreList_Load );
			this.VisibleChanged += new EventHandler( this.IgnoreList_VisibleChanged );
			this.ResumeLayout( false );
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="IgnoreList"/> class.
        /// </summary>
        public IgnoreList()
        {
            InitializeComponent();
            Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			ignoreListControl1.IgnoresFileName = AppPathes.GetPath( ItemType.IgnoresFilePath );
		}

		private void IgnoreList_Load( object sender, EventArgs e )
		{
			_isLoaded = true;
		}

		private void IgnoreList_VisibleChanged( object sender, EventArgs e )
		{
			if ( _isLoaded && Visible )
				ignoreListControl1.DataBind();
		}
	}
}
