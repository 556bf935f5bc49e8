using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections;

namespace CommonUtils.ZIP
{
    public static class ZipUtil
    {
        /// <summary>
        /// Create a zip file of all files found in the source folder
        /// </summary>
        /// <param name="sourceFolder">Folder to zip</param>
        /// <param name="targetFile">Resulting zip file</param>
        public static void CreateZip(string sourceFolder, string targetFile)
        {
            FastZip objZipper = new FastZip();
            // Recursion on, and a null filter takes every file.
            objZipper.CreateZip(targetFile, sourceFolder, true, null);
        }

        public static void ZipFile(string inputPath, string outputPath)
        {
            FileInfo outputFile = new FileInfo(outputPath);
            FileInfo inputFile = new FileInfo(inputPath);

            if (!Directory.Exists(outputFile.Directory.FullName))
            {
                Directory.CreateDirectory(outputFile.Directory.FullName);
            }

            using (FileStream fsOut = File.Create(outputPath))
            using (ZipOutputStream zipStream = new ZipOutputStream(fsOut))
            {
                // 9 is the maximum compression level.
                zipStream.SetLevel(9);
                //suggest 9 since this is to be uploaded

                ZipEntry entry = new ZipEntry(inputFile.Name);
                // Marks entry names as UTF-8 so names outside ASCII survive.
                entry.Flags = (int)GeneralBitFlags.UnicodeText; //Unicode filenames

                zipStream.PutNextEntry(entry);

                byte[] buffer = new byte[4096];

                using (FileStream streamReader = File.OpenRead(inputPath))
                {
                    // Using a fixed size buffer here makes no noticeable difference for output
                    // but keeps a lid on memory usage.
                    
                    ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(streamReader, zipStream, buffer);
                }
                zipStream.CloseEntry();

                //finished with zipEntry so close it off to get timestamp right

                zipStream.IsStreamOwner = true;

                // Makes the Close also Close the underlying stream.
                // Required if you encounter this error:
                // Missing End Block for Zip Version 0

                zipStream.Close();
            }
        }

        /// <summary>zips single or multiple files into one file</summary>
        /// <param name="files">List of files to zip</param>
        /// <param name="outputPathAndFile">Output zip file</param>
        public static void ZipFiles(string[] files, string inputFolderPath, string outputPathAndFile)
        {
            // No password. Entry names are cut relative to the parent of inputFolderPath, so every
            // listed path must lie beneath that parent.
            ZipFilesToFolder(ArrayList.Adapter(files), inputFolderPath, outputPathAndFile, null);
        }

        public static void ZipFiles(string inputFolderPath, string outputPathAndFile, string password)
        {
            // The archive is placed inside the input folder, e.g. "C:\data" and "out.zip" give
            // "C:\data\out.zip".
            string outputPath = inputFolderPath + @"\" + outputPathAndFile;
            ZipFilesToFolder(inputFolderPath, outputPath, password);
        }

        public static void ZipFilesToFolder(string inputFolderPath, string outputPathAndFile, string password)
        {
            // The list is built before the output file is created, so an archive placed inside the
            // input folder is not zipped into itself.
            ZipFilesToFolder(GenerateFileList(inputFolderPath), inputFolderPath, outputPathAndFile, password);
        }

        public static void ZipFilesToFolder(ArrayList files, string inputFolderPath, string outputPathAndFile, string password)
        {
            // Entry names keep the input folder's own name: for "C:\data\docs" the parent
            // "C:\data" is 7 characters, plus 1 for the separator gives 8, so "C:\data\docs\a.txt"
            // becomes "docs\a.txt".
            int TrimLength = Directory.GetParent(inputFolderPath).ToString().Length;
            // find number of chars to remove     // from orginal file path
            TrimLength += 1; //remove '\'
            FileStream ostream;
            byte[] obuffer;
            ZipOutputStream oZipStream = new ZipOutputStream(File.Create(outputPathAndFile)); // create zip stream
            // No Zip64 extensions are written, so readers without Zip64 support can open the
            // archive.
            oZipStream.UseZip64 = UseZip64.Off;
            if (!string.IsNullOrEmpty(password))
            {
                // A null or empty password leaves the archive unencrypted.
                oZipStream.Password = password;
            }

            oZipStream.SetLevel(9);
            ZipEntry oZipEntry;
            foreach (string file in files) // for each file, generate a zipentry
            {
                oZipEntry = new ZipEntry(file.Remove(0, TrimLength));
                oZipEntry.Flags = (int)GeneralBitFlags.UnicodeText;
                oZipStream.PutNextEntry(oZipEntry);

                // Names ending in "/" are the empty-folder markers from GenerateFileList; they get
                // an entry but no data.
                if (!file.EndsWith(@"/"))
                {
                    ostream = File.OpenRead(file);
                    obuffer = new byte[ostream.Length];
                    ostream.Read(obuffer, 0, obuffer.Length);
                    oZipStream.Write(obuffer, 0, obuffer.Length);
                    ostream.Close();
                }
            }
            // Finish writes the central directory; Close then also closes the underlying file.
            oZipStream.Finish();
            oZipStream.Close();
        }

        // creates file list recursively of all files in all subfolders
        private static ArrayList GenerateFileList(string Dir)
        {
            // Files of a folder come before its subfolders, depth first.
            ArrayList files = new ArrayList();

            bool Empty = true;
            foreach (string file in Directory.GetFiles(Dir)) // add each file in directory
            {
                files.Add(file);
                Empty = false;
            }

            // A folder with neither files nor subfolders gets a trailing "/" marker so it still
            // appears in the archive; a folder holding only subfolders appears through them.
            if (Empty) // if directory is completely empty, add it
            {
                if (Directory.GetDirectories(Dir).Length == 0)
                {
                    files.Add(Dir + @"/");
                }
            }

            foreach (string subDir in Directory.GetDirectories(Dir)) // recursive
            {
                foreach (object obj in GenerateFileList(subDir))
                    files.Add(obj);                                 // add files in sub-directory
            }
            return files; // return file list
        }

        /// <summary>Unzips a file to a specified folder</summary>
        /// <param name="zipPathAndFile">the file to uznip</param>
        /// <param name="outputFolder">the folder to unzip to</param>
        /// <param name="deleteZipFile">whether to delete the file after unzipping</param>
        public static void UnZipFiles(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile)
        {
            ZipInputStream zipStream = new ZipInputStream(File.OpenRead(zipPathAndFile));
            if (password != null && password != String.Empty)
            {
                zipStream.Password = password;
            }
            string OutPath, fileName;
            ZipEntry ent;
            int size = 2048;
            while ((ent = zipStream.GetNextEntry()) != null) // extract each entry in .zip
            {
                OutPath = outputFolder;
                // Folder entries end in a separator, so their file name is empty and they write
                // nothing; folders are created only as parents of extracted files.
                fileName = Path.GetFileName(ent.Name);
                if (OutPath != "") Directory.CreateDirectory(OutPath);
                if (fileName != String.Empty)
                {
                    string outPath = OutPath + @"\" + ent.Name;
                    // Drops a space after any backslash, e.g. "out\ a.txt" becomes "out\a.txt".
                    outPath = outPath.Replace(@"\ ", @"\");
                    // path validity check
                    string baseFullPath = Path.GetFullPath(OutPath + @"\");
                    // The trailing separator stops a sibling such as "C:\out2" from passing the
                    // prefix test for "C:\out".
                    if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        baseFullPath += Path.DirectorySeparatorChar;
                    }
                    string fullOutPath = Path.GetFullPath(outPath);
                    // An entry resolving outside outputFolder, e.g. "..\x.txt", is skipped without
                    // an error.
                    if (!fullOutPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    outPath = fullOutPath;
                    string saveLocation = Path.GetDirectoryName(outPath);
                    if (!Directory.Exists(saveLocation))
                    {
                        Directory.CreateDirectory(saveLocation);
                    }

                    // An existing file of the same name is overwritten.
                    FileStream outfile = File.Create(outPath);
                    int sizef = size;
                    byte[] data = new byte[size];
                    while (true)
                    {
                        // Read returns zero at the end of the current entry, not of the archive.
                        sizef = zipStream.Read(data, 0, data.Length);

                        if (sizef > 0)
                        {
                            outfile.Write(data, 0, sizef);
                        }
                        else
                        {
                            break;
                        }
                    }
                    outfile.Close();
                }
            }
            zipStream.Close();
            // The zip is deleted only after every entry is read and its stream closed.
            if (deleteZipFile) File.Delete(zipPathAndFile);
        }
    }
}
