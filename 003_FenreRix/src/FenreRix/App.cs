/*
 * Acts as a Revit external application that, on startup, may refresh the installed BelriVel.dll
 * for the running Revit version from an update server, then loads a uniquely named temporary copy
 * of that DLL and forwards OnStartup and OnShutdown to its BelriVel.App class through reflection.
 * OnStartup sets _fullPath, and LoadAssembly reads it in both entry points, so OnStartup must run
 * before OnShutdown. Crypt encodes the request code and can decode a version string the server
 * returns encrypted. SendDataBase carries out the server request and falls back to further
 * attempts when one fails.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using ZenneDex.Methods;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace FenreRix
{
    class App : IExternalApplication
    {
        /// <summary>
        /// Path of the temporary DLL copy; it stays empty until OnStartup assigns it after creating
        /// the temp folder.
        /// </summary>
        private string _fullPath = "";
        /// <summary>
        /// Ends with a backslash so file names can be appended directly, as in the copy of
        /// BelriVel.dll below.
        /// </summary>
        private readonly string _dllLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
        /// <summary>
        /// Revit version numbers for which the update check runs; any other version goes straight
        /// to copying and loading.
        /// </summary>
        List<string> versionsForUpdate = new List<string>()
        {
            "2019", "2020", "2021", "2022", "2023", "2024", "2025", "2026", "2027"
        };

        public Result OnStartup(UIControlledApplication a)
        {
            // The check is skipped when MethodsStart.NoUpdate finds the integer value NoUpdate
            // equal to 1 under HKLM\SOFTWARE\BelriVel.
            if (versionsForUpdate.Contains(a.ControlledApplication.VersionNumber) && !MethodsStart.NoUpdate("BelriVel"))
            {
                // Any failure in the check or the download reaches the catch below, which shows a
                // warning; startup then continues with loading whichever DLL is installed.
                try
                {
                    //Kontrola Zabezpecene Verze
                    string webVer = "";
                    try
                    {
                        // If every attempt inside SendDataBase throws, this catch swallows it and
                        // webVer stays empty, so no update happens.
                        string respVer = SendDataBase("http://updates.example/data/version.php",
                                                      "code=" + Crypt.Encrypt("<VERSION_CHECK_CODE>"), "F");
                        // Removes NUL characters from the response before it is parsed.
                        webVer = respVer.Replace("\0", "");
                    }
                    catch (Exception)
                    {}

                    // An empty or "F" response ends the check without comparing versions.
                    if (webVer != "F" && webVer != "")
                    {
                        // Uses the ProductVersion of the installed DLL for this Revit version, or
                        // "X" when the file does not exist.
                        string iniVer = File.Exists(@"C:\ProgramData\Autodesk\ApplicationPlugins\BelriVel\" + a.ControlledApplication.VersionNumber + @"\BelriVel.dll") ? FileVersionInfo.GetVersionInfo(@"C:\ProgramData\Autodesk\ApplicationPlugins\BelriVel\" + a.ControlledApplication.VersionNumber + @"\BelriVel.dll").ProductVersion : "X";

                        // ProductVersion is null when the file carries no version resource; "X"
                        // makes this case match the missing-file case, since neither parses.
                        if (iniVer == null)
                        {
                            iniVer = "X";
                        }

                        Version serverVer;
                        // The response may hold either a plain version or an encrypted one, so
                        // decryption is tried only after a plain parse fails; if both fail,
                        // serverVer stays null.
                        if (!Version.TryParse(webVer, out serverVer))
                        {
                            Version.TryParse(Crypt.Decrypt(webVer), out serverVer);
                        }

                        Version pluginVer;
                        // When iniVer is "X" the parse fails and pluginVer is null.
                        Version.TryParse(iniVer, out pluginVer);

                        // Version.CompareTo(null) returns 1, so a missing or unversioned installed
                        // DLL is always replaced. Example: server 1.2.0 against installed 1.1.5
                        // gives 1 and downloads. A null serverVer makes the comparison false.
                        if (serverVer?.CompareTo(pluginVer) > 0)
                        {
                            // Stáhnout novou verzi
                            WebClient webClient = new WebClient();
                            // Overwrites the installed DLL in place, which needs write access to
                            // the plugin folder; otherwise the warning below is shown.
                            webClient.DownloadFile("https://updates.example/download/plugin/" + a.ControlledApplication.VersionNumber + "/BelriVel.dll", @"C:\ProgramData\Autodesk\ApplicationPlugins\BelriVel\" + a.ControlledApplication.VersionNumber + @"\BelriVel.dll");
                        }
                    }
                }
                catch
                {
                    // The warning follows the Revit UI language: Czech, Russian, or English for
                    // all others.
                    LanguageType language = a.ControlledApplication.Language;

                    if (language == LanguageType.Czech)
                    {
                        MessageBox.Show("Během aktualizace pluginu došlo k chybě." + Environment.NewLine + "Zkotrolujte práva zápisu pro složku:" + Environment.NewLine + @"C:\ProgramData\Autodesk\ApplicationPlugins\BelriVel," + Environment.NewLine + "anebo se obraťte na Vašeho administrátora.", "BelriVel upozornění", MessageBoxButton.OK);
                    }
                    else if (language == LanguageType.Russian)
                    {
                        MessageBox.Show("Во время обновления плагина произошла ошибка." + Environment.NewLine + "Проверьте права записи для папки:" + Environment.NewLine + @"C:\ProgramData\Autodesk\ApplicationPlugins\BelriVel" + Environment.NewLine + "или обратитесь к Вашему администратору.", "BelriVel уведомления", MessageBoxButton.OK);
                    }
                    else
                    {
                        MessageBox.Show("Error occured while updating the plugin." + Environment.NewLine + "Ensure you have a permission to write in the folder:" + Environment.NewLine + @"C:\ProgramData\Autodesk\ApplicationPlugins\BelriVel" + Environment.NewLine + "or contact your administrator.", "BelriVel warning", MessageBoxButton.OK);
                    }
                }
            }

            // A fresh GUID per session keeps this copy's name from clashing with a copy that
            // another running Revit still holds open.
            string tempDLLname = "BelriVel" + Guid.NewGuid().ToString() + ".dll";
            Directory.CreateDirectory(Path.GetTempPath() + "BelriVel");
            _fullPath = Path.GetTempPath() + "BelriVel" + "\\" + tempDLLname;

            //Mazání dll souborů
            string[] dllFiles = Directory.GetFiles(Path.GetTempPath() + "BelriVel", "BelriVel*", SearchOption.TopDirectoryOnly);
            // Clears copies from earlier sessions; files still locked by a running process throw
            // and are skipped. The new copy does not exist yet, so it is not affected.
            foreach (string filePath in dllFiles)
            {
                try
                {
                    File.Delete(filePath);
                }
                catch
                {
                }
            }

            // Loading this temp copy instead of the installed file keeps the installed file free
            // of the lock a loaded assembly holds, so a later download can overwrite it.
            File.Copy(_dllLocation + "BelriVel.dll", _fullPath);
            // Puts the plugin folder's DLLs, and those of a sibling ExcelShimDeps folder, beside
            // the temp copy.
            MethodsStart.CopyDlls(_dllLocation, Path.GetTempPath() + "BelriVel");
            LoadAssembly(a, "OnStartup");

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication a)
        {
            // Uses the _fullPath set during OnStartup and calls OnShutdown on a new BelriVel.App
            // instance, not the one created at startup.
            LoadAssembly(a, "OnShutdown");
            return Result.Succeeded;
        }

        /// <summary>
        /// Loads the assembly at _fullPath, creates BelriVel.App with its parameterless
        /// constructor, and invokes the named public method with the Revit application object. Any
        /// exception from that method propagates wrapped in a TargetInvocationException.
        /// </summary>
        private void LoadAssembly(UIControlledApplication a, string method)
        {
            Assembly assem = Assembly.LoadFrom(_fullPath);
            Type thisClsType = assem.GetType("BelriVel.App");
            MethodInfo thisMethod = thisClsType.GetMethod(method);
            object classInstance = Activator.CreateInstance(thisClsType, null);
            object[] args = { a };
            thisMethod.Invoke(classInstance, args);
        }

        /// <summary>
        /// Rijndael in CBC mode with PKCS7 padding, a 256-bit key, a 256-bit block and a fixed key
        /// and IV; ciphertext travels as Base64.
        /// </summary>
        private static class Crypt
        {
            public static string Encrypt(string textToEncrypt)
            {
                // A null input gives an empty string instead of an exception.
                if (textToEncrypt == null)
                {
                    return "";
                }

                RijndaelManaged aes = new RijndaelManaged();
                aes.Padding = PaddingMode.PKCS7;
                aes.Mode = CipherMode.CBC;
                aes.KeySize = 256;
                aes.BlockSize = 256;

                byte[] key = Convert.FromBase64String("<AES_KEY_BASE64>");
                byte[] iv = Convert.FromBase64String("<AES_IV_BASE64>");

                ICryptoTransform cryptoTransform = aes.CreateEncryptor(key, iv);
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write);

                byte[] plainBytes = Encoding.UTF8.GetBytes(textToEncrypt);
                cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                // FlushFinalBlock writes the padded last block; without it the stream would lack
                // the final 32 bytes.
                cryptoStream.FlushFinalBlock();

                return Convert.ToBase64String(memoryStream.ToArray());
            }

            /// <summary>
            /// Any failure, such as invalid Base64 or bad padding, returns an empty string.
            /// </summary>
            public static string Decrypt(string textToDecrypt)
            {
                try
                {
                    RijndaelManaged aes = new RijndaelManaged();
                    aes.Padding = PaddingMode.PKCS7;
                    aes.Mode = CipherMode.CBC;
                    aes.KeySize = 256;
                    aes.BlockSize = 256;

                    byte[] key = Convert.FromBase64String("<AES_KEY_BASE64>");
                    byte[] iv = Convert.FromBase64String("<AES_IV_BASE64>");

                    ICryptoTransform cryptoTransform = aes.CreateDecryptor(key, iv);
                    byte[] cipherBytes = Convert.FromBase64String(textToDecrypt);
                    MemoryStream memoryStream = new MemoryStream(cipherBytes);
                    CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read);

                    // The buffer is sized to the ciphertext length, which is never shorter than
                    // the plaintext because padding only adds bytes. Bytes left unfilled stay zero
                    // and decode as trailing NUL characters.
                    byte[] decryptedBytes = new byte[cipherBytes.Length];
                    cryptoStream.Read(decryptedBytes, 0, decryptedBytes.Length);

                    return Encoding.UTF8.GetString(decryptedBytes);
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        ///     Metoda odešle data na server a vrací jeho odpověď
        /// </summary>
        /// <param name="url"> adresa pro odeslání požadavku na server</param>
        /// <param name="data"> obsah odeslaných dat</param>
        /// <returns> Vrací to, co server odpoví</returns>
        private static string SendDataBase(string url, string data, string returnFail="F")
        {
            // The POST is tried twice in the same way, then a GET of the same URL without the form
            // data is sent; an exception from that last attempt reaches the caller.
            try
            {
                ServicePointManager.UseNagleAlgorithm = false;
                ServicePointManager.Expect100Continue = true;
                // These ServicePointManager settings are process-wide and also affect other
                // requests in the same process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "POST";

                var dataform = Encoding.UTF8.GetBytes(data);

                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.ContentLength = dataform.Length;
                // Ten seconds, applied to getting the request stream and the response.
                httpWebRequest.Timeout = 10000;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(dataform, 0, dataform.Length);
                    stream.Close();

                    var response = (HttpWebResponse)httpWebRequest.GetResponse();
                    return new StreamReader(response.GetResponseStream()).ReadToEnd();
                }
            }
            catch (Exception)
            {
                try
                {
                    ServicePointManager.UseNagleAlgorithm = false;
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                    httpWebRequest.Method = "POST";

                    var dataform = Encoding.UTF8.GetBytes(data);

                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    httpWebRequest.ContentLength = dataform.Length;
                    httpWebRequest.Timeout = 10000;

                    using (var stream = httpWebRequest.GetRequestStream())
                    {
                        stream.Write(dataform, 0, dataform.Length);
                        stream.Close();

                        var response = (HttpWebResponse)httpWebRequest.GetResponse();
                        return new StreamReader(response.GetResponseStream()).ReadToEnd();
                    }
                }
                catch (Exception)
                {
                    // Last resort: a plain GET whose response text is returned as is.
                    WebClient webClient = new WebClient();
                    return webClient.DownloadString(url);
                }
            }
        }
    }
}
