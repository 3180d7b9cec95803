/*
 * Checks whether named files exist in the folder that holds the running assembly, either requiring
 * every one of them or settling for any one. Both methods build each path by joining that folder
 * and the relative name with a backslash. They report names back by appending to a list that the
 * caller supplies and owns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace NepRecovery
{
    static class CheckForFiles
    {
        /// <summary>
        /// Checks if all necessary files exists
        /// </summary>
        public static bool HaveAllNecessaryFiles(List<String> missingFiles, IEnumerable<String> inputFiles)
        {
            // Files are looked up beside the executing assembly, not in the current working
            // directory.
            string filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            bool haveAllNecessaryFiles = true;
            foreach (string inputFile in inputFiles)
            {
                string targetFilename = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", filePath, inputFile);
                if (!File.Exists(targetFilename))
                {
                    // The loop goes on after a miss so every absent name is collected, not only
                    // the first; an empty input gives true with nothing added.
                    missingFiles.Add(inputFile);
                    haveAllNecessaryFiles = false;
                }
            }
            return haveAllNecessaryFiles;
        }

        public static bool HaveAtLeastOneLanguageFile(List<string> languageFiles, IEnumerable<string> inputFiles)
        {
            string filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            List<string> resourceList = new List<string>();
            List<string> notFoundResourceList = new List<string>();

            foreach (string inputFile in inputFiles)
            {
                string targetFilename = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", filePath, inputFile);
                if (File.Exists(targetFilename))
                    resourceList.Add(inputFile);
                else
                    notFoundResourceList.Add(inputFile);
            }
            
            // If any file was found, only the found names are returned; otherwise every requested
            // name is added. Example: inputs a and b with only b present give [b] and true.
            if (resourceList.Count>0)
            {
                languageFiles.AddRange(resourceList);
                return true;
            }

            languageFiles.AddRange(notFoundResourceList);
            return false;
        }
    }

}
