/*
 * Static helpers that share no state: a recursive file search that appends matches to a list the
 * caller owns, duplicate removal that keeps the original order, and picking the most recently
 * created file or directory from a sequence.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;

namespace CommonUtils
{
    public class SearchUtil
    {

        public static void DirSearch(List<string> results, string sDir, string filePattern)
        {
            try
            {
                // Only subdirectories of sDir are searched, so files lying directly in sDir are
                // never added. An exception at one level, such as denied access, ends that level's
                // loop and skips its remaining sibling folders.
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    foreach (string f in Directory.GetFiles(d, filePattern))
                    {
                        results.Add(f);
                    }
                    DirSearch(results, d, filePattern);
                }
            }
            catch (System.Exception)
            {
            }
        }

        public static String[] RemoveDuplicates(String[] myList)
        {
            ArrayList newList = new ArrayList();

            // Each string is checked against the kept list, so the first occurrence of each value
            // stays in its input position.
            foreach (String str in myList)
                if (!newList.Contains(str))
                    newList.Add(str);
            return (String[])newList.ToArray(typeof(String));

        }

        public static string GetLatestFile(IEnumerable<string> files)
        {
            string latestFile = "";
            DateTime latest = DateTime.MinValue;
            foreach (string file in files)
            {
                // Strict less-than keeps the earlier path when creation times tie. An empty
                // sequence returns an empty string.
                if (latest < File.GetCreationTime(file))
                {
                    latest = File.GetCreationTime(file);
                    latestFile = file;
                }
            }
            return latestFile;
        }
        public static string GetLatestDirectory(IEnumerable<string> dirs)
        {
            string latestDirectory = "";
            DateTime latest = DateTime.MinValue;
            foreach (string dir in dirs)
            {
                if (latest < Directory.GetCreationTime(dir))
                {
                    latest = Directory.GetCreationTime(dir);
                    latestDirectory = dir;
                }
            }
            return latestDirectory;
        }
    }
}
