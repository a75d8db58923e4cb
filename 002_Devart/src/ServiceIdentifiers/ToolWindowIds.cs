/*
 * Holds fixed Guid identifiers as static readonly fields. Most are parsed from strings. Two are
 * built from their numeric components.
 */
using System;

namespace ServiceIdentifiers
{
    static class ToolWindowIds
    {
        public static readonly Guid FirstToolWindowId = new Guid("{22FAD0BA-CC6D-49EE-9C0C-0A12BA977E93}");
        public static readonly Guid SecondToolWindowId = new Guid("{34E76E81-EE4A-11D0-AE2E-00A0C90FFFC3}");
        /// <summary>
        /// This is the component constructor: one int, two shorts, then eight bytes. 0xffa1 is
        /// larger than short.MaxValue, so unchecked keeps its bit pattern as the short −95 instead
        /// of failing to compile. The Guid's text form still reads ffa1.
        /// </summary>
        public static readonly Guid ThirdToolWindowId = new Guid(0x25f7e850, unchecked((short)0xffa1), 0x11d0, 0xb6, 0x3f, 0x00, 0xa0, 0xc9, 0x22, 0xe8, 0x51);
        /// <summary>
        /// 0xeefa5220 is larger than int.MaxValue and 0xe298 is larger than short.MaxValue, so both
        /// need unchecked casts that keep their bit patterns.
        /// </summary>
        public static readonly Guid FourthToolWindowId = new Guid(unchecked((int)0xeefa5220), unchecked((short)0xe298), 0x11d0, 0x8f, 0x78, 0x00, 0xa0, 0xc9, 0x11, 0x00, 0x57);
        public static readonly Guid FifthToolWindowId = new Guid("{D78612C7-9962-4B83-95D9-268046DAD23A}");
        public static readonly Guid SixthToolWindowId = new Guid("{6B756468-B215-4468-8EEC-53A50F1E4FED}");
        public static readonly Guid FindResults = new Guid("{EE938E4B-A05F-41CE-AA85-35B9636AD8C5}");
        public static readonly Guid SeventhToolWindowId = new Guid("{FCED07FC-A915-41FC-921C-1CF036D5098E}");
        public static readonly Guid EighthToolWindowId = new Guid("{DAF1E166-7DC0-453A-B77C-511B92EB5704}");
        public static readonly Guid FindObjectResults = new Guid("{CCC0BF73-1F10-4D00-8406-F3172A75A6E0}");
        public static readonly Guid NinthToolWindowId = new Guid("{B40D5583-8019-491C-B9F3-C558019EA512}");
        public static readonly Guid TenthToolWindowId = new Guid("{EDB2F463-F3FA-41F1-A9BF-0B58F27F61B8}");
        public static readonly Guid EleventhToolWindowId = new Guid("{5AA2000E-7B79-405B-BDAC-A42D6C52097F}");
        public static readonly Guid TwelfthToolWindowId = new Guid("{BA220613-7F54-47fd-8AA0-BCAE606AC35D}");
    }
}
