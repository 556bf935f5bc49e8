/*
 * Burns a set of files to an optical disc through the IMAPI2 COM interop types and reports the
 * outcome through events instead of return values or thrown exceptions. StartBurn looks up the
 * chosen device's recorder ID, stores it in the shared burn data, wraps each path as a FileItem
 * and calls Burn. Burn opens a recorder from that ID and builds an ISO9660/Joliet image, importing
 * the previous session when the disc is not blank. It then writes the image while the Update
 * handler turns sector counts into percentages, and ejects the media. CancelBurn acts on the
 * format object and flag that Burn sets, so it only does something while a write is in progress.
 */
namespace Cytebex.Common.BurningUtility.BurnMethods
{
    #region Using Directives

    using Cytebex.Common.BurningUtility.Devices;
    using IMAPI2.Interop;
    using IMAPI2.MediaItem;

    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Cytebex.Utils.Log;


    #endregion

    [Obsolete("Use BurnWindowsEplorer method")]
    public class BurnIMAPI2 : IBurnMethod, IBurningUtil
    {
        #region Fields

        /// <summary>
        /// Set just before Write and cleared on a write failure, on cancel or on completion;
        /// CancelBurn checks it before calling CancelWrite.
        /// </summary>
        private Boolean IsBurning;
        /// <summary>
        /// Shared between Burn and CancelBurn; Burn resets it to null at its start.
        /// </summary>
        private MsftDiscFormat2Data discFormatData;
        /// <summary>
        /// Created anew on each StartBurn; carries the recorder ID into Burn and holds the latest
        /// progress LBA values.
        /// </summary>
        private BurnData burnData;

        #endregion

        #region Constructors

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false if constructing the disc master throws for any reason; the created
        /// instance is discarded.
        /// </summary>
        public static bool CheckSupport()
        {
            try
            {
                new MsftDiscMaster2Class();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region IBurningUtil Members

        public event BurningCompleted BurnCompleted;
        public event BurningError BurnError;
        public event BurningProggressChanged BurnProgressChanged;

        public void StartBurn(IEnumerable<string> files, IBurningDevice burnDevice)
        {
            burnData = new BurnData();
            MsftDiscMaster2 discMaster = new MsftDiscMaster2Class();
            MsftDiscRecorder2 discRecorder = new MsftDiscRecorder2Class();

            // The disc master indexer yields the recorder's unique ID for the device index; Burn
            // initializes its own recorder from that ID rather than reusing this one.
            discRecorder.InitializeDiscRecorder(discMaster[burnDevice.Index]);
            burnData.uniqueRecorderId = discRecorder.ActiveDiscRecorder;

            List<IMAPI2.MediaItem.IMediaItem> fileList = new List<IMAPI2.MediaItem.IMediaItem>();
            foreach (var file in files)
            {
                fileList.Add(new FileItem(file));
            }
            // Burn runs on the caller's thread, so the completion, error and progress events fire
            // before StartBurn returns.
            Burn(fileList);
        }

        /// <summary>
        /// Does nothing if no burn has set up a format object or no write is running.
        /// </summary>
        public void CancelBurn()
        {
            if (discFormatData != null)
            {
                if (IsBurning)
                {
                    discFormatData.CancelWrite();
                    IsBurning = false;
                }
            }
        }

        #endregion

        #region Private Methods

        private void Burn(IEnumerable<IMAPI2.MediaItem.IMediaItem> filesList)
        {
            IDiscRecorder2 discRecorder = null;
            discFormatData = null;

            try
            {
                discRecorder = new MsftDiscRecorder2Class();
                discRecorder.InitializeDiscRecorder(burnData.uniqueRecorderId);

                discFormatData = new MsftDiscFormat2DataClass();
                discFormatData.Recorder = discRecorder;
                discFormatData.ClientName = ToString();
                // Leaves the disc open so later sessions can be appended.
                discFormatData.ForceMediaToBeClosed = false;

                object[] multisessionInterfaces = null;
                // For non-blank media, the multisession interfaces let the image import the
                // existing session so the new files are added to it.
                if (!discFormatData.MediaHeuristicallyBlank)
                {
                    multisessionInterfaces = discFormatData.MultisessionInterfaces;
                }

                System.Runtime.InteropServices.ComTypes.IStream fileSystem;
                if (!CreateMediaFileSystem(discRecorder, multisessionInterfaces, 
                    out fileSystem, filesList))
                {
                    OnBurnError("Media filesystem creation failed", null);
                    return;
                }

                // Progress subscription starts only once the image stream exists and is removed
                // after a successful write.
                discFormatData.Update += discFormatData_Update;

                try
                {
                    IsBurning = true;
                    discFormatData.Write(fileSystem);
                }
                catch (Exception ex)
                {
                    IsBurning = false;
                    OnBurnError("Burn failed", ex);
                    return;
                }
                finally
                {
                    if (fileSystem != null)
                    {
                        // The image stream is released here whether Write succeeded or threw.
                        Marshal.FinalReleaseComObject(fileSystem);
                    }
                }

                discFormatData.Update -= discFormatData_Update;

                // Ejecting and raising BurnCompleted happen only after Write returns without an
                // exception.
                discRecorder.EjectMedia();
                IsBurning = false;
                if (BurnCompleted != null)
                {
                    BurnCompleted();
                }
            }
            catch (Exception ex)
            {
                OnBurnError("Burn failed", ex);
            }
            finally
            {
                // Runs for every outcome, including the early return when the image could not be
                // built.
                if (discRecorder != null)
                {
                    Marshal.ReleaseComObject(discRecorder);
                }

                if (discFormatData != null)
                {
                    Marshal.ReleaseComObject(discFormatData);
                }
            }
        }

        /// <summary>
        /// Example: StartLba 0, LastWrittenLba 5000, SectorCount 20000 gives lastWrite 5000 and
        /// 100*5000/20000 = 25 percent; multiplying before dividing keeps integer precision.
        /// </summary>
        private void discFormatData_Update(object sender, object progress)
        {
            if (burnData == null) return;
            IDiscFormat2DataEventArgs args = (IDiscFormat2DataEventArgs)progress;
            burnData.startLba = args.StartLba;
            burnData.lastWrittenLba = args.LastWrittenLba;
            burnData.sectorCount = args.SectorCount;
            long lastWrite = burnData.lastWrittenLba - burnData.startLba;
            // Skips reporting when nothing has been written yet, and the SectorCount check avoids
            // dividing by zero.
            if (lastWrite > 0 &&
                burnData.sectorCount > 0 && 
                BurnProgressChanged != null)
            {
                BurnProgressChanged(
                    (int)(100 * lastWrite / burnData.sectorCount));
            }
        }


        /// <summary>
        /// On any exception it returns false with a null stream, and Burn turns that into a
        /// BurnError event; the caller owns the returned stream.
        /// </summary>
        private bool CreateMediaFileSystem(IDiscRecorder2 discRecorder,
            object[] multisessionInterfaces, 
            out System.Runtime.InteropServices.ComTypes.IStream dataStream,
            IEnumerable<IMAPI2.MediaItem.IMediaItem> filesList)
        {
            MsftFileSystemImage image = null;


            try
            {
                image = new MsftFileSystemImageClass();
                image.ChooseImageDefaults(discRecorder);
                image.FileSystemsToCreate =
                    FsiFileSystems.FsiFileSystemJoliet | FsiFileSystems.FsiFileSystemISO9660;

                image.VolumeName = string.Empty;
                if (multisessionInterfaces != null)
                {
                    image.MultisessionInterfaces = multisessionInterfaces;
                    image.ImportFileSystem();
                }

                IFsiDirectoryItem rootItem = image.Root;

                foreach (IMAPI2.MediaItem.IMediaItem item in filesList)
                {
                    item.AddToFileSystem(rootItem);
                }

                dataStream = image.CreateResultImage().ImageStream;
            }
            catch
            {
                dataStream = null;

                return false;
            }
            finally
            {
                if (image != null)
                {
                    // Only the image object is released here; the stream taken from its result
                    // image is released by Burn after writing.
                    Marshal.ReleaseComObject(image);
                }
            }

            return true;
        }

        /// <summary>
        /// Wraps the message and an optional inner exception; with no subscribers the error is
        /// silently dropped.
        /// </summary>
        private void OnBurnError(string msg, Exception ex)
        {
            if (BurnError != null)
                BurnError(new BurningException(msg, ex));
        }
        #endregion
    }

}
