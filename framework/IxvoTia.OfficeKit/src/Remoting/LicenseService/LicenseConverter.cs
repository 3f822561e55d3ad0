/*
 * Turns a Base64 license text into MainLicense objects. The text is decoded, checked against RSA
 * parameters read from an embedded resource, deserialized into LicenseInfos records, and each
 * record is mapped to a MainLicense with its client and addon licenses. Extraction errors come
 * back as a null result plus a German user message in the out parameter, and some cases are also
 * written to a log file. The RSA parameters are loaded before the try block, so a problem with the
 * resource surfaces as an exception from ExtractLicense itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Security;
using OfficeKitLizenzService.Models;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.OfficeKit.Remoting.LicenseService
{
    public static class LicenseConverter
    {
        public static MainLicense[] ExtractLicense(string blob, out string Message)
        {
            var rsaParameters = GetRsaParameters();

            // Null means one of two things: a caught error, with Message set, or a null result
            // from the CryptingHelpers reader, with Message left null.
            var LIs = ExtractLicenseInfos(blob, rsaParameters, out Message);
            if (LIs == null) return null;
            return ConvertLicenseInfo2MainLicense(LIs);
        }

        private static MainLicense[] ConvertLicenseInfo2MainLicense(LicenseInfos[] LIs)
        {
            MainLicense[] result = new MainLicense[LIs.Length];

            for (int i = 0; i < LIs.Length; i++)
            {
                result[i] = ConvertLicenseInfo2MainLicense(LIs[i]);
            }
            return result;
        }

        private static MainLicense ConvertLicenseInfo2MainLicense(LicenseInfos licenseInfos)
        {
            // A null client_licenses list gives a null licenses argument. A client with null
            // addons gets a null addon array, not an empty one.
            var licenses = licenseInfos.client_licenses == null
                ? null
                : (from ci in licenseInfos.client_licenses
                   let addons = ci.addons == null
                            ? null
                            : (from a in ci.addons
                               select new AddonLicenseData(a.product, a.workstations, a.validuntil, a.is_test)
                            ).ToArray()
                   select new ClientLicenseData(ci.guid, ci.name, ci.valid_until, ci.valid_from, ci.workstations, addons, ci.is_test, ci.is_gruender)
                 ).ToArray();
            return MainLicense.Create(OfficeKitConsts.CurrentDerivat, licenseInfos.id, licenseInfos.username, licenseInfos.email, licenseInfos.workstations, licenseInfos.workstations, licenseInfos.guid, licenses);
        }

        private static LicenseInfos[] ExtractLicenseInfos(string blob, RSAParameters rsaParameters, out string Message)
        {
            Message = null;
            try
            {
                var currInput = Convert.FromBase64String(blob);

                currInput = CryptingHelpers.ReadObfuscatedSignedArray(currInput, rsaParameters);

                if (currInput == null) return null;

                // Both objects are disposed when reading ends or throws. The ResolveAllAssemblies
                // instance stays alive across every ReadObject call.
                using (var loader = new ResolveAllAssemblies(AppDomain.CurrentDomain.BaseDirectory))
                using (var reader = new SerializationReader(currInput))
                {
                    // The payload is a count followed by that many serialized objects. Any entry
                    // that is not a LicenseInfos becomes null through the as cast.
                    var count = reader.ReadOptimizedInt32();
                    var arr = new LicenseInfos[count];
                    for (int i = 0; i < count; i++)
                    {
                        arr[i] = reader.ReadObject() as LicenseInfos;
                    }
                    return arr;
                }
            }
            catch (FormatException fEx)
            {
                // Only this case and the catch-all write LicenseExctractionError.log. This case
                // also records the raw blob between double brackets.
                ErrorHandling.ErrorHandler.WriteMessageFileToLog("LicenseExctractionError.log", string.Format("{1}{0}{0}Lizenz-Blob:{0}[[{2}]]", Environment.NewLine, ErrorHandling.ErrorHandler.GetDebugInfo(fEx), blob));
                Message = "Kein gültiges Format: Keine Base64-Kodierung.";
                return null;
            }
            catch (NoObfuscatedSignedArrayFormat)
            {
                Message = "Kein gültiges Format: Datenstruktur ist nicht regelkonform.";
                return null;
            }
            catch (TimeoutException)
            {
                Message = "Das Lizenzdatenpaket wurde vor zu langer Zeit abgeholt" + Environment.NewLine +
                          "und kann daher nicht mehr eingelesen werden." + Environment.NewLine +
                          "Bitte holen Sie ihre Lizenz erneut ab.";
                return null;

            }
            catch (Exception Ex)
            {
                ErrorHandling.ErrorHandler.WriteMessageFileToLog("LicenseExctractionError.log", ErrorHandling.ErrorHandler.GetDebugInfo(Ex));
                Message = "Bei der Lizenzentschlüsselung ist ein unbekannter Fehler ist aufgetreten:" + Environment.NewLine + Ex.Message;
                return null;
            }
        }

        private static RSAParameters GetRsaParameters()
        {
            var assembly = Assembly.GetExecutingAssembly();

            const String NameSpacePath = "IxvoTia.OfficeKit.Remoting.LicenseService.rsa.params.public";
            string pk;
            // If the resource is missing, the stream is null and the StreamReader constructor
            // throws ArgumentNullException, outside ExtractLicenseInfos' handlers.
            using (var stream = assembly.GetManifestResourceStream(NameSpacePath))
            using (var sr = new StreamReader(stream))
            {
                pk = sr.ReadToEnd();
            }
            var privatekey = Convert.FromBase64String(pk);

            return CryptingHelpers.CreateRSAParametersExt(privatekey);
        }
    }
}
