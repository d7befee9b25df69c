/*
 * Holds the program's licence and machine-identity state in static fields and fills it from a
 * licence file and hardware identifiers. collectData stores the executable directory, reads
 * network addresses and the volume serial, finds reg.lic, decodes it into user, company, licence
 * type, allowed IDs, expiry date and optional feature flags, and then maps the type string to
 * licence flags. checkMACaddress and checkExpiry compare that collected data and set the two flags
 * that isLicensed combines, so they must run after collectData and before isLicensed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Management;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;

namespace DorneNor
{
    #region Global Parameters sub-class

    public sealed class GlobalParameters
    {
        /// <summary>
        /// Set from liccycadtype by AssignLicenceTypes; it can hold several flags combined, which
        /// is why both an exact match and a flag test are provided.
        /// </summary>
        public static eLicenceTypes licence;
        public static string AqDensityCalculationMethod = "LaliberteCooper";
        public static string username;
        public static string company;
        private static GlobalParameters _instance = new GlobalParameters();
        /// <summary>
        /// This flag and dateOKstatus start false and are set by checkMACaddress and checkExpiry
        /// respectively.
        /// </summary>
        public static bool macaddressOKstatus = false;
        public static bool haspOKstatus = false;
        public static bool dateOKstatus = false;
        public static string productversion = "";
        public static int revision = 0;
        /// <summary>
        /// File names are appended directly to this value, so it must end with a path separator;
        /// its first character is also read as a drive letter.
        /// </summary>
        public static string currentdir = "";
        public static string regdir = "";
        public static bool isPortable = false;
        public static bool canEditDB = false;
        public static bool allowAdvTools = false;
        public static string macEthernetAddress;
        public static string mac0Address;
        public static string harddriveserialnum;
        /// <summary>
        /// Allowed IDs taken from licence field 3, split on '/'. The field is null until a licence
        /// file is parsed.
        /// </summary>
        public static string[] allowedmacaddresses;
        public static string liccycadtype;
        public static string[] validBASFreagents;
        
        public static string registrationtype = "";

        public static DateTime expirydatetime;
        /// <summary>
        /// Captured once in collectData; checkExpiry compares against this stored value, not the
        /// live clock.
        /// </summary>
        public static DateTime currentdatetime;
        private static string preferenceFolderPath;
        private static string preferenceFileName;



        /// <summary>
        /// XORs each character with the key character at the same position, cycling the key. For
        /// example, a character code of 65 combined with a key code of 3 gives 66. Applying the
        /// same key again reverses the result, and an empty key makes the modulo throw
        /// DivideByZeroException.
        /// </summary>
        public static string decrypt(string encstring, string deckey)
        {
            string retval = "";

            for (int i = 0; i < encstring.Length; i++)
            {
                retval += ((char)(encstring[i] ^ deckey[i % deckey.Length])).ToString();
            }

            return retval;
        }

        public static bool isLicensed()
        {
            return (macaddressOKstatus && dateOKstatus);
        }

        public static string getHardDriveSerial()
        {

            // Requires currentdir to be set, which collectData does first; an empty string throws
            // IndexOutOfRangeException here.
            string driveLetter = currentdir[0].ToString();
            if (driveLetter == null)
            {
                driveLetter = "C";
            }

            // A WMI lookup of the logical disk "X:". Get loads its properties before
            // VolumeSerialNumber is read.
            ManagementObject diskProperties = new ManagementObject("win32_logicaldisk.deviceid=\"" + driveLetter + ":\"");
            diskProperties.Get();

            string serial = diskProperties["VolumeSerialNumber"].ToString();
            return serial;
        }

        public static string getMac0ID()
        {
            string macID = "";
            // Uses whichever interface is listed first, regardless of its type.
            NetworkInterface[] networkInterfaceArray = NetworkInterface.GetAllNetworkInterfaces();
            var macBytes = networkInterfaceArray[0].GetPhysicalAddress().GetAddressBytes();
            for (int i = 0; i < macBytes.Length; i++)
            {
                // Each byte is incremented by one and then written as hex, so bytes 0x00,0x1A give
                // "011B". A byte of 0xFF becomes 256 and is written as "100", three digits.
                // getMacEthernetID uses the same encoding, so both kinds of ID compare against the
                // same licence entries.
                macID += (macBytes[i] + 1).ToString("X2");
            }

            return macID;
        }

        public static string getMacEthernetID()
        {
            string macID = string.Empty;

            NetworkInterface[] networkInterfaceArray = NetworkInterface.GetAllNetworkInterfaces();
            PhysicalAddress physicalAddress = null;

            // The loop does not break, so the last Ethernet interface found wins.
            for (int i = 0; i < networkInterfaceArray.Length; i++)
            {
                if (networkInterfaceArray[i].NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    physicalAddress = networkInterfaceArray[i].GetPhysicalAddress();
                }
            }

            // With no Ethernet interface, the method falls back to the first listed interface.
            if (physicalAddress == null)
            {
                physicalAddress = networkInterfaceArray[0].GetPhysicalAddress();
            }

            var macBytes = physicalAddress.GetAddressBytes();

            for (int i = 0; i < macBytes.Length; i++)
            {
                macID += (macBytes[i] + 1).ToString("X2");
            }

            return macID;
        }

        public static void collectData(string executablepath)
        {
            #region Get license file
            // Must be assigned before getHardDriveSerial, which reads its first character.
            currentdir = executablepath;
            macEthernetAddress = getMacEthernetID();
            harddriveserialnum = getHardDriveSerial();


            mac0Address = getMac0ID();

            #region Parse license file
            string filelocation = "";
            string[] decryptedstringarray = null;

            //for decryption of reg string
            string main_key = "REPLACE_WITH_LICENCE_KEY";
            // The key is built from fixed positions 0, 0, 1, 2, 4, 7, 12 and 20 of main_key, so
            // main_key needs at least 21 characters or the indexing throws.
            string de_key = "";
            de_key += main_key[0].ToString();
            de_key += main_key[0].ToString();
            de_key += main_key[1].ToString();
            de_key += main_key[2].ToString();
            de_key += main_key[4].ToString();
            de_key += main_key[7].ToString();
            de_key += main_key[12].ToString();
            de_key += main_key[20].ToString();

            // Check if a portable file exists
            string obsService = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\DorneNor\\";
            // Lookup order: a portable.bin marker selects the program directory; otherwise the
            // shared CommonApplicationData folder is used if it holds reg.lic; otherwise the
            // program directory is used. regdir records the chosen folder even when no licence is
            // found there.
            if (File.Exists(currentdir + "portable.bin"))
            {
                isPortable = true;
                GlobalParameters.regdir = GlobalParameters.currentdir;
                if (File.Exists(currentdir + "reg.lic"))
                {
                    filelocation = currentdir + "reg.lic";
                }
            }
            // Check for an OBS service directory file
            else if (File.Exists(obsService + "reg.lic"))
            {
                filelocation = obsService + "reg.lic";
                GlobalParameters.regdir = obsService;
            }
            else
            {
                GlobalParameters.regdir = GlobalParameters.currentdir;
                if (File.Exists(currentdir + "reg.lic"))
                {
                    filelocation = currentdir + "reg.lic";
                }
            }
            

            // An empty location means no licence file was found, so the else branch marks the
            // program unregistered.
            if (filelocation != "")
            {
                //file exists - read             
                try
                {

                    string encreadtext = File.ReadAllText(filelocation);
                    // The file holds '-'-separated decimal character codes. Segments that do not
                    // parse as integers are skipped, so "72-x-105" yields the characters 72 and
                    // 105.
                    string[] encstrseg = encreadtext.Split('-');
                    string enctextasext = "";
                    for (int i =0; i < encstrseg.Length; i++)
                    {
                        int parsetest = 0;
                        var attempttest = int.TryParse(encstrseg[i], out parsetest);
                        if (attempttest)
                        {
                            // A code above 65535 makes Convert.ToChar throw, and the catch below
                            // handles it.
                            char ch = Convert.ToChar(Convert.ToInt32(encstrseg[i]));
                            enctextasext += ch.ToString();
                        }
                    }


                    string readtext = decrypt(enctextasext, de_key);
                    decryptedstringarray = readtext.Split(',');
                }
                catch (Exception exq)
                {
                    // After an exception, decryptedstringarray stays null, so the check below
                    // takes the failure path.
                    MessageBox.Show("Error " + exq.Message, "Error", MessageBoxButtons.OK);
                }
                // Five fields are required: user, company, type, allowed IDs and date.
                if (decryptedstringarray == null || decryptedstringarray.GetLength(0) < 5)
                {
                    MessageBox.Show("There was a problem reading the license file, please re-register or email consultants@dornenor.com.");
                    username = "none";
                    company = "none";
                    liccycadtype = "unregistered";
                    currentdatetime = System.DateTime.Now;
                    // Setting the expiry one day before now makes checkExpiry fail. Returning here
                    // skips AssignLicenceTypes, so licence keeps its previous value.
                    expirydatetime = currentdatetime.AddDays(-1); //expired license                            
                    return;
                }
                else
                {
                    username = decryptedstringarray[0];
                    company = decryptedstringarray[1];
                    liccycadtype = decryptedstringarray[2];
                    allowedmacaddresses = decryptedstringarray[3].Trim().Split('/');
                    if (allowedmacaddresses.Length < 1)
                    {
                        MessageBox.Show("There was a problem reading the date from the license file, please re-register or contact DorbeLix.");
                        username = "none";
                        company = "none";
                        liccycadtype = "unregistered";
                        currentdatetime = System.DateTime.Now;
                        expirydatetime = currentdatetime.AddDays(-1); //expired license
                        return;
                    }
                    // The date field has the form year/month/day, and its parts go to the DateTime
                    // constructor in that order.
                    string[] datearray = decryptedstringarray[4].Trim().Split('/');

                    if (datearray.Length < 3)
                    {
                        MessageBox.Show("There was a problem reading the date from the license file, please re-register or contact DorbeLix.");
                        username = "none";
                        company = "none";
                        liccycadtype = "unregistered";
                        currentdatetime = System.DateTime.Now;
                        expirydatetime = currentdatetime.AddDays(-1); //expired license
                        return;
                    }


                    currentdatetime = System.DateTime.Now;
                    // These parses are outside the try, so a non-numeric or out-of-range part
                    // throws out of collectData.
                    expirydatetime = new DateTime(int.Parse(datearray[0]), int.Parse(datearray[1]), int.Parse(datearray[2]));

                    // The reagent list and feature flags are read only for these three licence
                    // types.
                    if ((liccycadtype == "RALLETEC") || (liccycadtype == "dornenorRALLETEC") || liccycadtype == "dornenorDev")
                    {                    
                        if (decryptedstringarray.Length > 5)
                        {
                            // Without field 5, validBASFreagents keeps its earlier value, which is
                            // null at first, and the warning below is shown.
                            validBASFreagents = decryptedstringarray[5].Split('/');
                        }

                        if (validBASFreagents == null || validBASFreagents.Length < 1)
                        {
                            MessageBox.Show("Warning! No valids reagents with this license!");
                        }

                        if (decryptedstringarray.Length > 6)
                        {
                            // Field 6 holds two '/'-separated flags, each enabled only by exactly
                            // "true". For example, "true/false" gives canEditDB true and
                            // allowAdvTools false. Fewer than two parts make index 1 throw.
                            string[] advFeatureSections = decryptedstringarray[6].Split('/');
                            if (advFeatureSections[0] == "true")
                                canEditDB = true;
                            else
                                canEditDB = false;

                            if (advFeatureSections[1] == "true")
                                allowAdvTools = true;
                            else
                                allowAdvTools = false;
                        }
                        else
                        {
                            canEditDB = false;
                            allowAdvTools = false;
                        }
                    }
                }
            }
            else
            {
                // With no licence file, this path still reaches AssignLicenceTypes, which sets
                // licence to Unregistered.
                username = "none";
                company = "none";
                liccycadtype = "unregistered";

                currentdatetime = System.DateTime.Now;
                expirydatetime = currentdatetime.AddDays(-1); //expired license                
            }
            #endregion
            #endregion

            AssignLicenceTypes();
        }

        /// <summary>
        /// Exact equality: a combined licence such as dornenorDev's does not equal DorneNor alone,
        /// although HasLicenceType(DorneNor) returns true for it.
        /// </summary>
        public static bool IsLicenceType(eLicenceTypes matchTo)
        {
            return (licence == matchTo);
        }

        public static bool HasLicenceType(eLicenceTypes matchTo)
        {
            return licence.HasFlag(matchTo);
        }

        /// <summary>
        /// The checks are independent ifs; a type string matching none of them leaves licence
        /// unchanged.
        /// </summary>
        private static void AssignLicenceTypes()
        {
            if (liccycadtype == "unregistered")
                licence = eLicenceTypes.Unregistered;
            if (liccycadtype == "RALLETEC")
                licence = eLicenceTypes.RALLETEC;            

            if (liccycadtype == "dalbenix")
                licence = eLicenceTypes.JALTELIN;

            if (liccycadtype == "dornenor")
                licence = eLicenceTypes.DorneNor;

            if (liccycadtype == "viewer")
                licence = eLicenceTypes.Viewer;

            // Dev version needs to run everything... and ignore the possibility that the 
            // old version licences might be lurking. Dev is basically a superset of the old
            // version.
            if (liccycadtype == "dornenorDev")  
                licence = eLicenceTypes.DorneNor | eLicenceTypes.RALLETEC | eLicenceTypes.JALTELIN;


            // Mainly for RALLETEC, but since CP uses it, no reason not to add it
            if (liccycadtype == "dornenorRALLETEC")
                licence = eLicenceTypes.DorneNor | eLicenceTypes.RALLETEC | eLicenceTypes.JALTELIN;

        }
        /// <summary>
        /// The check is inclusive. The expiry is midnight at the start of the stored day, so any
        /// time later that day already fails.
        /// </summary>
        public static bool checkExpiry()
        {

            if (currentdatetime <= expirydatetime)
            {
                dateOKstatus = true;
                return true;
            }
            else
            {
                dateOKstatus = false;
                return false;
            }
        }

        /// <summary>
        /// Matches the volume serial or the fixed literal wildcard entry. Unlike checkMACaddress,
        /// it sets no static flag, and a null list gives false.
        /// </summary>
        public static bool harddriveOKstatus()
        {
            bool hardStatus = false;
            if (allowedmacaddresses != null)
            {
                foreach (string str in allowedmacaddresses)
                {
                    if (harddriveserialnum == str)
                    {
                        hardStatus = true;
                    }
                    if (str == "panacea")
                    {
                        hardStatus = true;
                    }
                }
            }
            return hardStatus;
        }
        /// <summary>
        /// Any single match sets the flag. registrationtype keeps the label of the last match,
        /// following list order and then check order. The asterisk marks a match on the
        /// first-listed interface, and the literal wildcard entry is labelled NonID-based. A null
        /// list returns false and leaves registrationtype unchanged.
        /// </summary>
        public static bool checkMACaddress()
        {
            bool retstatus = false;
            macaddressOKstatus = false;
            if (allowedmacaddresses != null)
            {
                foreach (string str in allowedmacaddresses)
                {
                    if (mac0Address == str)
                    {
                        macaddressOKstatus = true;
                        retstatus = true;
                        registrationtype = "(CompID-based*)";
                    }
                    if (macEthernetAddress == str)
                    {
                        macaddressOKstatus = true;
                        retstatus = true;
                        registrationtype = "(CompID-based)";
                    }
                    if (harddriveserialnum == str)
                    {
                        macaddressOKstatus = true;
                        retstatus = true;
                        registrationtype = "(CompID-based)";
                    }
                    if (str == "panacea")
                    {
                        macaddressOKstatus = true;
                        retstatus = true;
                        registrationtype = "(NonID-based)";
                    }
                }
            }
            return retstatus;
        }

        #region User preference properties

        /// <summary>
        /// Plain accessors for the backing fields; nothing here validates or creates the path.
        /// </summary>
        public static string PreferenceFileName
        {
            get { return preferenceFileName; }
            set { preferenceFileName = value; }
        }

        public static string PreferenceFolderPath
        {
            get { return preferenceFolderPath; }
            set { preferenceFolderPath = value; }
        }

        #endregion

    }

    #endregion
}
