/*
 * Checks whether a newer release of the application is listed in an update INI file on a server.
 * Init must run first: it stores the install version override, the INI address and the application
 * ID, and builds a local download path under the roaming application-data folder. UpdateCheck then
 * downloads the INI to that path through DownloadUpdateIni. It turns the current version and each
 * listed version into four integers with ConvertVersionToInt and compares them field by field. The
 * outcome lands in the three public flags and in sUpdateUrl, which callers read afterwards, and
 * the downloaded file is deleted once reading ends.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.IO;

namespace LanvoLia
{
    class CPribeLia
    {
        /// <summary>
        /// These flags are only ever set to true and never cleared, so a reused instance keeps
        /// results from earlier UpdateCheck calls.
        /// </summary>
        public bool bOldVersionFound = false;
        public bool bCurVersionFound = false;
        public bool bNewVersionFound = false;

        /// <summary>
        /// Receives the URL field of the highest newer version line; it stays null when no listed
        /// version is newer than the current one.
        /// </summary>
        public string sUpdateUrl = null;            
        private string sUpdateIniUrl = null;    
        private string sUpdateIniID = null;     

        private string sUpdateIniPath = null;
        private string sPath = null;
        private string sInstallVersion = null;

        public void Init(string sAppManufacturer,
                  string sAppName,
                  string sAppUpdateIniUrl,
                  string sAppUpdateIniID,
                  string sAppInstallVersion)
        {
            // A non-null value replaces Application.ProductVersion as the current version in
            // UpdateCheck.
            sInstallVersion = sAppInstallVersion;

            // create a directory for storing the .ini file temporarily
            sPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + sAppManufacturer + "\\" + sAppName;

            DirectoryInfo Dir = new DirectoryInfo(sPath);
            // A failed create is swallowed; the later download into this folder then fails and
            // UpdateCheck returns false.
            try
            {
                if (!Dir.Exists)
                    Dir.Create();
            }
            catch { }
                
            // For an application name "Foo" this is "Foo Update.ini" inside the folder above; each
            // download overwrites it and each read deletes it.
            sUpdateIniPath = sPath + "\\" + sAppName + " Update.ini";
            sUpdateIniUrl = sAppUpdateIniUrl;
            sUpdateIniID = sAppUpdateIniID;
        }
        public bool UpdateCheck()
        {
            // A failed download, for any reason, ends the check with false and leaves the flags
            // and sUpdateUrl untouched.
            if (DownloadUpdateIni() == false)
                return false;

            string sCurVersion = Application.ProductVersion;

            if(sInstallVersion != null)
                sCurVersion = sInstallVersion;

///////////////////////////////////////
            int iCurMajor = 0;
            int iCurMinor = 0;
            int iCurYear = 0;
            int iCurDate = 0;

            // The version is parsed before the INI is opened, so a non-digit character between the
            // separators throws here, before the reader exists.
            ConvertVersionToInt(sCurVersion,
                            out iCurMajor,
                            out iCurMinor,
                            out iCurYear,
                            out iCurDate);
///////////////////////////////////////

            StreamReader srRead = new StreamReader(sUpdateIniPath);

            // initialize version numbers
            int iNewMajor = 0;
            int iNewMinor = 0;
            int iNewYear = 0;
            int iNewDate = 0;
            ///////////////////////////////
            //read from INI file
            ///////////////////////////////

            try
            {
                while (srRead.EndOfStream == false)
                {
                    // get next line
                    string sText = srRead.ReadLine();

                    string sCompare = sText;
                    ///////////////////////////////////////
                    //check if line contains an  app ID
                    ///////////////////////////////////////
                    bool bAppIdFound = false;
                    // The comparison after stripping brackets rejects IDs that merely contain the
                    // searched one, e.g. "[PB2]" when looking for "PB".
                    if (sCompare.Contains(sUpdateIniID) == true)
                    {
                        // remove everything starting from ';' to end of line
                        string sAppID = sCompare.Remove(sText.IndexOf(";"));

                        // remove the "[" and "]": 
                        sAppID = sAppID.Replace("[", "");
                        // Only the text before the first ';' is compared, so the ID appearing
                        // inside a version or URL field cannot produce a match.
                        sAppID = sAppID.Replace("]", "");

                        // if the remaining string is identical we have found the
                        // correct app ID
                        if (sAppID == sUpdateIniID)
                            bAppIdFound = true;
                    }

                    ///////////////////////////////////////
                    // if app ID was found, look for version number and update url:
                    ///////////////////////////////////////
                    if (bAppIdFound == true)
                    {
                        string sData = sText.Remove(0, sText.IndexOf(";") + 1);
                        string sVersion = sData.Remove(sData.IndexOf(";"));

                        ///////////////////////////////
                        // convert version number from string to ints.
                        int iLineMajor = 0;
                        int iLineMinor = 0;
                        int iLineYear = 0;
                        int iLineDate = 0;

                        ConvertVersionToInt(sVersion, out iLineMajor, out iLineMinor, out iLineYear, out iLineDate);

                        ///////////////////////////////
                        // compare the new version and set the flags
                        ///////////////////////////////
                        if (iCurMajor == iLineMajor &&
                            iCurMinor == iLineMinor &&
                            iCurYear == iLineYear &&
                            iCurDate == iLineDate)
                        {
                            // An equal line also falls into the else branch below, so it sets
                            // bOldVersionFound as well.
                            bCurVersionFound = true;
                        }

                        if((iCurMajor  < iLineMajor)                                                                ||
                            ((iCurMajor == iLineMajor) && iCurMinor < iLineMinor)                                   ||
                            ((iCurMajor == iLineMajor) && (iCurMinor == iLineMinor) && (iCurYear < iLineYear))      ||
                            ((iCurMajor == iLineMajor) && (iCurMinor == iLineMinor) && (iCurYear == iLineYear) && (iCurDate < iLineDate)))
                        {
                            bNewVersionFound = true;

                            // Keeps the highest of several newer lines. Since iNew starts at zero,
                            // the first newer line always passes. A later line equal to the best
                            // so far fails the strict test, so the earlier line's URL stays.
                            if((iNewMajor  < iLineMajor)                                                            ||
                              ((iNewMajor == iLineMajor) && iNewMinor < iLineMinor)                                 ||
                              ((iNewMajor == iLineMajor) && (iNewMinor == iLineMinor) && (iNewYear < iLineYear))    ||
                              ((iNewMajor == iLineMajor) && (iNewMinor == iLineMinor) && (iNewYear == iLineYear) && (iNewDate < iLineDate)))
                            {
                                iNewMajor  = iLineMajor;
                                iNewMinor  = iLineMinor;
                                iNewYear   = iLineYear;
                                iNewDate   = iLineDate;

                                string sURLTemp = sData;
                                sURLTemp = sURLTemp.Remove(0, sURLTemp.IndexOf(";") + 1);
                                sURLTemp = sURLTemp.Remove(sURLTemp.IndexOf(";"));

                                sUpdateUrl = sURLTemp;
                            }
                        }
                        else
                        {
                            // Reached for every line equal to or older than the current version.
                            bOldVersionFound = true;
                        }

                    }
                }
            }
            finally
            {
                // Runs also when parsing throws, so the reader is closed and the INI deleted.
                srRead.Close();
                File.Delete(sUpdateIniPath);
            }

            // True only means the INI was downloaded and read; the result of the check is in the
            // flags and sUpdateUrl.
            return true;
        }

        private bool DownloadUpdateIni()
        {
            // .NET WebClient
            WebClient webClient = new WebClient();

            bool bResult = false;
            try
            {
                // Any file already at the target path is overwritten.
                webClient.DownloadFile(this.sUpdateIniUrl, this.sUpdateIniPath);
                bResult = true;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        private void ConvertVersionToInt(string sVersion, out int iMajorVersion, out int iMinorVersion, out int iYearVersion, out int iDateVersion)
        {
            iMajorVersion = 0;
            iMinorVersion = 0;
            iYearVersion = 0;
            iDateVersion = 0;

            int iCountVersionCaracters = 1;
            int iCountDigits = 0;
            string sDigit = null;

            // Characters other than ',' and '.' are appended to the current field, which is
            // reparsed as a whole each time; a separator moves on to the next field. "3.12" gives
            // 3, 12, 0, 0; "1,2,3,4,5" gives 1, 2, 3, 4 and ignores the fifth field; "1..2" leaves
            // minor at 0 and sets year to 2. An empty string leaves all four at zero, and a
            // non-digit character makes Convert.ToInt32 throw FormatException.
            for (int i = 0; i < sVersion.Length; i++)
            {
                if (sVersion[i] != ',' && sVersion[i] != '.')
                {
                    if (iCountVersionCaracters == 1)
                    {
                        sDigit = sDigit + sVersion[i];
                        iMajorVersion = Convert.ToInt32(sDigit, 10);
                    }
                    if (iCountVersionCaracters == 2)
                    {
                        sDigit = sDigit + sVersion[i];
                        iMinorVersion = Convert.ToInt32(sDigit, 10);
                    }
                    if (iCountVersionCaracters == 3)
                    {
                        sDigit = sDigit + sVersion[i];
                        iYearVersion = Convert.ToInt32(sDigit, 10);
                    }
                    if (iCountVersionCaracters == 4)
                    {
                        sDigit = sDigit + sVersion[i];
                        iDateVersion = Convert.ToInt32(sDigit, 10);
                    }
                    iCountDigits++;

                }
                else
                {
                    iCountVersionCaracters++;
                    iCountDigits = 0;
                    sDigit = null;
                }
            }
        }
    }
}
