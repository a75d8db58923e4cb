/*
 * Builds machine-bound key strings for license activation, and provides helpers that read assembly
 * metadata, find the entry module's location and write text to the current web response. The three
 * compose methods share one pattern, all under CacheLock. Each either re-slices a cached string of
 * 29 or more characters through FormatKeySegments, or hashes up to six values with avm and turns
 * two bytes of each into a segment, with segments joined by the avo(60) separator. The values come
 * from readers such as GetDiskSerial, GetMacAddress and GetBiosId. When a source is switched off,
 * its segment is hashed from the text built so far, so segment order matters. BuildLicenseKey
 * picks the secondary or tertiary composer from GetKeyMode and always allows the cache.
 */
namespace Licensing
{
    internal partial class ActivationLicenseProvider : System.ComponentModel.LicenseProvider
    {
        /// <summary>
        /// Maps an attribute type to a string read from the assembly. It returns "" for types it
        /// does not handle and whenever anything throws. That includes a missing attribute, where
        /// indexing [0] into the empty array from GetCustomAttributes throws and the catch returns
        /// "".
        /// </summary>
        private string GetAssemblyAttribute(System.Reflection.Assembly assembly, System.Type attributeType)
        {
            try
            {
                // Each branch asks only for attributes declared on this assembly (inherit false)
                // and uses the first one found.
                if (attributeType == typeof(System.Reflection.AssemblyCompanyAttribute))
                {
                    System.Reflection.AssemblyCompanyAttribute companyAttribute = (System.Reflection.AssemblyCompanyAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return companyAttribute.Company.ToString();
                }
                else if (attributeType == typeof(System.Reflection.AssemblyCopyrightAttribute))
                {
                    System.Reflection.AssemblyCopyrightAttribute copyrightAttribute = (System.Reflection.AssemblyCopyrightAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return copyrightAttribute.Copyright.ToString();
                }
                else if (attributeType == typeof(System.Reflection.AssemblyDescriptionAttribute))
                {
                    System.Reflection.AssemblyDescriptionAttribute descriptionAttribute = (System.Reflection.AssemblyDescriptionAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return descriptionAttribute.Description.ToString();
                }
                else if (attributeType == typeof(System.Reflection.AssemblyProductAttribute))
                {
                    System.Reflection.AssemblyProductAttribute productAttribute = (System.Reflection.AssemblyProductAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return productAttribute.Product.ToString();
                }
                else if (attributeType == typeof(System.Reflection.AssemblyTitleAttribute))
                {
                    System.Reflection.AssemblyTitleAttribute titleAttribute = (System.Reflection.AssemblyTitleAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return titleAttribute.Title.ToString();
                }
                else if (attributeType == typeof(System.Reflection.AssemblyTrademarkAttribute))
                {
                    System.Reflection.AssemblyTrademarkAttribute trademarkAttribute = (System.Reflection.AssemblyTrademarkAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return trademarkAttribute.Trademark.ToString();
                }
                else if (attributeType == System.Type.GetTypeFromHandle(Support.ResourceLocator.GetTypeHandle(16777707)))
                {
                    System.Version version = assembly.GetName().Version;
                    return version.ToString().Replace(Text2.FeatureFlags.avo(1552), "").Replace(Text2.FeatureFlags.avo(1560), "");
                }
                else if (attributeType == System.Type.GetTypeFromHandle(Support.ResourceLocator.GetTypeHandle(16777390)))
                {
                    return assembly.GetName().Name;
                }
            }
            catch
            {
                return "";
            }
            // Reached only when attributeType matches none of the branches above.
            return "";
        }
        internal static void ShowMessage(string message)
        {
        }
        /// <summary>
        /// Does nothing when there is no current HTTP context or response, and swallows any
        /// exception from Write, so callers never see a failure from it.
        /// </summary>
        internal static void WriteToResponse(string txt)
        {
            try
            {
                if (System.Web.HttpContext.Current != null)
                {
                    if (System.Web.HttpContext.Current.Response != null)
                    {
                        System.Web.HttpContext.Current.Response.Write(txt);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Resolves the path of the process entry module once and keeps it in cachedSerial for
        /// later calls. On failure it returns "" and leaves cachedSerial as it was, so a later call
        /// tries again.
        /// </summary>
        private static string GetEntryLocation()
        {
            try
            {
                if (cachedSerial == null)
                {
                    // GetEntryAssembly returns null when the process was not started from a
                    // managed executable, so a native lookup is used instead.
                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
                    if (assembly == null)
                    {
                        try
                        {
                            // The 260-character capacity is passed as the buffer size, so a longer
                            // path is cut off by the callee rather than overflowing.
                            System.Text.StringBuilder sb = new System.Text.StringBuilder(260);
                            GetModuleFileName(System.IntPtr.Zero, sb, sb.Capacity);
                            cachedSerial = System.IO.Path.GetFullPath(sb.ToString());
                        }
                        catch
                        {
                            string location = assembly.EscapedCodeBase;
                            System.Uri uri = new System.Uri(location);
                            // When the code base URI has the scheme given by avo(1566), it is
                            // turned into a local path; any other scheme keeps the full URI text.
                            if (uri.Scheme == Text2.FeatureFlags.avo(1566))
                            {
                                cachedSerial = UriToLocalPath(location);
                            }
                            else
                            {
                                cachedSerial = uri.ToString();
                            }
                        }
                    }
                    else
                    {
                        string location2 = assembly.EscapedCodeBase;
                        System.Uri uri2 = new System.Uri(location2);
                        if (uri2.Scheme == Text2.FeatureFlags.avo(1566))
                        {
                            cachedSerial = UriToLocalPath(location2);
                        }
                        else
                        {
                            cachedSerial = uri2.ToString();
                        }
                    }
                }
                return cachedSerial;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Converts a URL to a local path while keeping any fragment text.
        /// </summary>
        internal static string UriToLocalPath(string fileUrl)
        {
            System.Uri uri = new System.Uri(fileUrl);
            // Uri.LocalPath leaves out the fragment, so it is appended back. This keeps a path
            // from being cut short where the URI parser read part of it as a fragment.
            return uri.LocalPath + uri.Fragment;
        }
        /// <summary>
        /// Produces a six-segment key from the flagged sources, or re-slices cachedKey when
        /// useCache is set and the cache is long enough. Exceptions from the readers or from avm
        /// are not caught here and propagate to the caller.
        /// </summary>
        internal static string ComposeKeyPrimary(bool useDisk, bool useMac, bool useBios, bool useDevice, bool useComposite, bool useWmi, bool useCache)
        {
            // CacheLock is shared by all three compose methods, so cache checks and source reads
            // never overlap between threads.
            lock (CacheLock)
            {
                if (useCache)
                {
                    if (cachedKey != null)
                    {
                        // FormatKeySegments reads four characters at offsets 0, 5, 10, 15, 20 and
                        // 25. The last slice ends at index 29, so 29 is the shortest cached string
                        // it can handle.
                        if (cachedKey.Length >= 29)
                        {
                            return FormatKeySegments(cachedKey, useDisk, useMac, useBios, useDevice, useComposite, useWmi);
                        }
                    }
                }
                string text = "";
                if (useComposite)
                {
                    // The source string is hashed as UTF-16 bytes by avm. Bytes 3 and 11 are each
                    // formatted with the avo(1578) format string, then the avo(60) separator is
                    // added.
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(ReadCompositeId()));
                    text = bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    // With the composite source off, the key starts with the fixed string from
                    // avo(1586), and no separator is appended after it.
                    text = Text2.FeatureFlags.avo(1586);
                }
                if (useDisk)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(GetDiskSerial()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    // A disabled source is replaced by hashing the key text built so far and
                    // taking bytes 6 and 7. The result therefore depends on every earlier segment,
                    // and avm must return enough bytes for these indexes (up to 15 below).
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[6].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[7].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (useMac)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(GetMacAddress()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    // The fallback byte pairs differ per position (6/7, 15/7, 2/14, 1/9, 6/8), so
                    // two disabled sources in a row still give different segments.
                    text += bytes[15].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[7].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (useBios)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(GetBiosId()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[2].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[14].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (useDevice)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(ReadDeviceKey()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[1].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[9].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                // The sixth segment is the last, so neither branch appends a separator. That
                // leaves five separators between six segments.
                if (useWmi)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(ReadWmiValue()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text += bytes[11].ToString(Text2.FeatureFlags.avo(1578));
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[6].ToString(Text2.FeatureFlags.avo(1578));
                    text += bytes[8].ToString(Text2.FeatureFlags.avo(1578));
                }
                // The computed key is returned without being written to cachedKey in this method.
                return text;
            }
        }
        /// <summary>
        /// Returns the constant string from avo(230).
        /// </summary>
        internal static string GetVersionTag()
        {
            return Text2.FeatureFlags.avo(230);
        }
        /// <summary>
        /// Returns the constant string from avo(1600); BuildLicenseKey compares it to choose a
        /// composer.
        /// </summary>
        internal static string GetKeyMode()
        {
            return Text2.FeatureFlags.avo(1600);
        }
        /// <summary>
        /// Both sides of the comparison come from avo with fixed arguments, so which composer runs
        /// depends only on what avo returns for those constants. The cache is always allowed.
        /// </summary>
        internal static string BuildLicenseKey(bool useDisk, bool useMac, bool useBios, bool useDevice, bool useComposite, bool useWmi)
        {
            if (GetKeyMode() == Text2.FeatureFlags.avo(1608))
            {
                return ComposeKeySecondary(useDisk, useMac, useBios, useDevice, useComposite, useWmi, true);
            }
            return ComposeKeyTertiary(useDisk, useMac, useBios, useDevice, useComposite, useWmi, true);
        }
        /// <summary>
        /// Follows the same steps as ComposeKeyPrimary. The differences are that it reads and
        /// slices cachedUserName, and that the fourth segment comes from ReadAdapterSerial.
        /// </summary>
        internal static string ComposeKeySecondary(bool useDisk, bool useMac, bool useBios, bool useAdapter, bool useComposite, bool useWmi, bool useCache)
        {
            lock (CacheLock)
            {
                if (useCache)
                {
                    if (cachedUserName != null)
                    {
                        // The same 29-character minimum applies, because FormatKeySegments slices
                        // up to index 29.
                        if (cachedUserName.Length >= 29)
                        {
                            return FormatKeySegments(cachedUserName, useDisk, useMac, useBios, useAdapter, useComposite, useWmi);
                        }
                    }
                }
                string text = "";
                if (useComposite)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(ReadCompositeId()));
                    text = bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    text = Text2.FeatureFlags.avo(1586);
                }
                if (useDisk)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(GetDiskSerial()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[6].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[7].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (useMac)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(GetMacAddress()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[15].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[7].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (useBios)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(GetBiosId()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[2].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[14].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (useAdapter)
                {
                    // The fourth segment reads the adapter source, and it sits where
                    // FormatKeySegments expects the useDevice slice (offset 20).
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(ReadAdapterSerial()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[1].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[9].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (useWmi)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(ReadWmiValue()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text += bytes[11].ToString(Text2.FeatureFlags.avo(1578));
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[6].ToString(Text2.FeatureFlags.avo(1578));
                    text += bytes[8].ToString(Text2.FeatureFlags.avo(1578));
                }
                // As in the primary composer, the fresh result is returned without being stored in
                // cachedUserName here.
                return text;
            }
        }
        /// <summary>
        /// Rebuilds a key from a cached string. For each enabled source it copies that source's
        /// four characters at its offset; for each disabled one it recomputes the fallback from the
        /// text built so far. keySource must be at least 29 characters long, or Substring throws.
        /// </summary>
        internal static string FormatKeySegments(string keySource, bool useDisk, bool useMac, bool useBios, bool useDevice, bool useComposite, bool useWmi)
        {
            string formated = "";
            if (useComposite)
            {
                // The first slice covers characters 0 to 3. Characters 4, 9, 14, 19 and 24 are the
                // separators of the cached key and are skipped; a fresh avo(60) is appended in
                // their place.
                formated = keySource.Substring(0, 4) + Text2.FeatureFlags.avo(60);
            }
            else
            {
                formated = Text2.FeatureFlags.avo(1586);
            }
            if (useDisk)
            {
                formated = formated + keySource.Substring(5, 4) + Text2.FeatureFlags.avo(60);
            }
            else
            {
                // These fallback indexes match those in the compose methods exactly. Changing
                // either side alone would make cached and freshly composed keys differ for
                // disabled sources.
                byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(formated));
                formated += bytes[6].ToString(Text2.FeatureFlags.avo(1578));
                formated = formated + bytes[7].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
            }
            if (useMac)
            {
                // The mac slot takes characters 10 to 13. In the tertiary composer, the network
                // source fills this same slot.
                formated = formated + keySource.Substring(10, 4) + Text2.FeatureFlags.avo(60);
            }
            else
            {
                byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(formated));
                formated += bytes[15].ToString(Text2.FeatureFlags.avo(1578));
                formated = formated + bytes[7].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
            }
            if (useBios)
            {
                formated = formated + keySource.Substring(15, 4) + Text2.FeatureFlags.avo(60);
            }
            else
            {
                byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(formated));
                formated += bytes[2].ToString(Text2.FeatureFlags.avo(1578));
                formated = formated + bytes[14].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
            }
            if (useDevice)
            {
                formated = formated + keySource.Substring(20, 4) + Text2.FeatureFlags.avo(60);
            }
            else
            {
                byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(formated));
                formated += bytes[1].ToString(Text2.FeatureFlags.avo(1578));
                formated = formated + bytes[9].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
            }
            if (useWmi)
            {
                // The final slice covers characters 25 to 28, with no separator after it, matching
                // the composed layout.
                formated += keySource.Substring(25, 4);
            }
            else
            {
                byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(formated));
                formated += bytes[6].ToString(Text2.FeatureFlags.avo(1578));
                formated += bytes[8].ToString(Text2.FeatureFlags.avo(1578));
            }
            return formated;
        }
        /// <summary>
        /// Follows the same steps as ComposeKeyPrimary. The differences are that it slices
        /// cachedMachineName, takes the second hashed source from GetNetworkKey and takes the
        /// fourth from ReadPrimaryId.
        /// </summary>
        internal static string ComposeKeyTertiary(bool useDisk, bool useNetwork, bool useBios, bool usePrimary, bool useComposite, bool useWmi, bool useCache)
        {
            lock (CacheLock)
            {
                if (useCache)
                {
                    if (cachedMachineName != null)
                    {
                        if (cachedMachineName.Length >= 29)
                        {
                            // useNetwork is passed in the useMac position and usePrimary in the
                            // useDevice position, so each flag selects the slice its own segment
                            // occupies.
                            return FormatKeySegments(cachedMachineName, useDisk, useNetwork, useBios, usePrimary, useComposite, useWmi);
                        }
                    }
                }
                string text = "";
                if (useComposite)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(ReadCompositeId()));
                    text = bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    text = Text2.FeatureFlags.avo(1586);
                }
                if (useDisk)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(GetDiskSerial()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[6].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[7].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (useNetwork)
                {
                    // The network value fills the third segment, the slot used for the mac address
                    // in the other composers.
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(GetNetworkKey()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[15].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[7].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (useBios)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(GetBiosId()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[2].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[14].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (usePrimary)
                {
                    // ReadPrimaryId supplies the fourth segment, which FormatKeySegments slices at
                    // offset 20.
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(ReadPrimaryId()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[11].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[1].ToString(Text2.FeatureFlags.avo(1578));
                    text = text + bytes[9].ToString(Text2.FeatureFlags.avo(1578)) + Text2.FeatureFlags.avo(60);
                }
                if (useWmi)
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(ReadWmiValue()));
                    text += bytes[3].ToString(Text2.FeatureFlags.avo(1578));
                    text += bytes[11].ToString(Text2.FeatureFlags.avo(1578));
                }
                else
                {
                    byte[] bytes = Text2.FeatureFlags.avm(System.Text.Encoding.Unicode.GetBytes(text));
                    text += bytes[6].ToString(Text2.FeatureFlags.avo(1578));
                    text += bytes[8].ToString(Text2.FeatureFlags.avo(1578));
                }
                // The key is returned without being stored in cachedMachineName here.
                return text;
            }
        }
    }
}
