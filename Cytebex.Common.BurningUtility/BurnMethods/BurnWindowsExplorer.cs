namespace Cytebex.Common.BurningUtility.BurnMethods
{
    #region Using Directives

    using Cytebex.Common.BurningUtility.Devices;
    using CommonUtils;
    using IMAPI2.Interop;

    using System;
    using System.Collections.Generic;
    using System.IO;

    #endregion

    /// <summary>
    /// Burns the way Windows Explorer does: the files are copied into the user's CD burning
    /// folder, then everything waiting there is written to the disc as a new session that keeps
    /// the files already on the disc, and the folder is emptied.
    /// </summary>
    public class BurnWindowsExplorer : IBurnMethod, IBurningUtil
    {
        #region Fields

        private MsftDiscFormat2Data discFormatData;

        #endregion

        #region Properties

        /// <summary>
        /// The shell's CD burning folder, where files wait to be written to the disc.
        /// </summary>
        public static string BurnDirectoryName
        {
            get { return SystemFolders.GetSpecialFolder(SystemFolders.CSIDL_CDBURN_AREA); }
        }

        #endregion

        #region IBurningUtil Members

        public event BurningCompleted BurnCompleted;
        public event BurningError BurnError;
        public event BurningProggressChanged BurnProgressChanged;

        /// <summary>
        /// Runs synchronously. Failures go to BurnError and are not thrown to the caller.
        /// </summary>
        public void StartBurn(IEnumerable<string> files, IBurningDevice burnDevice)
        {
            try
            {
                string burnDirectory = BurnDirectoryName;
                Directory.CreateDirectory(burnDirectory);
                foreach (var file in files)
                {
                    File.Copy(file, Path.Combine(burnDirectory, Path.GetFileName(file)), true);
                }

                IDiscRecorder2 discRecorder = new MsftDiscRecorder2Class();
                discRecorder.InitializeDiscRecorder(new MsftDiscMaster2Class()[burnDevice.Index]);

                discFormatData = new MsftDiscFormat2DataClass();
                discFormatData.Recorder = discRecorder;
                discFormatData.ClientName = ToString();
                discFormatData.ForceMediaToBeClosed = false;

                MsftFileSystemImage image = new MsftFileSystemImageClass();
                image.ChooseImageDefaults(discRecorder);
                if (!discFormatData.MediaHeuristicallyBlank)
                {
                    image.MultisessionInterfaces = discFormatData.MultisessionInterfaces;
                    image.ImportFileSystem();
                }
                image.Root.AddTree(burnDirectory, false);

                discFormatData.Write(image.CreateResultImage().ImageStream);
                discRecorder.EjectMedia();

                foreach (var directory in Directory.GetDirectories(burnDirectory))
                {
                    Directory.Delete(directory, true);
                }
                foreach (var file in Directory.GetFiles(burnDirectory))
                {
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                if (BurnError != null)
                    BurnError(new BurningException("Burn failed", ex));
                return;
            }

            if (BurnCompleted != null)
            {
                BurnCompleted();
            }
        }

        public void CancelBurn()
        {
            if (discFormatData != null)
            {
                discFormatData.CancelWrite();
            }
        }

        #endregion
    }
}
