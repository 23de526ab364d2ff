/*
 * Lists the forums that can be analyzed, each tagged with a display name for the user interface.
 * Except for TheLounge, each member's integer value is placed directly in the forum URL by
 * ForumAnalyzer.GetFetchUrl, so it must equal that forum's id on the site.
 */
using WpfEnumExtensions;

namespace CodeProjectForumAnalyzer
{
    public enum Forums
    {
        [EnumDisplayName("General Indian Topics")]
        GeneralIndianTopics = 1580229,

        /// <summary>
        /// GetFetchUrl builds a dedicated Lounge URL for this member, so its numeric value never
        /// appears in a request.
        /// </summary>
        [EnumDisplayName("The Lounge")]
        TheLounge = 1159,

        [EnumDisplayName("Bugs & Suggestions")]
        BugsAndSuggestions = 1645,

        [EnumDisplayName("C++/MFC")]
        CppMFC = 1647,

        [EnumDisplayName("C#")]
        CSharp = 1649,

        [EnumDisplayName("ASP.NET")]
        AspNet = 12076,

        [EnumDisplayName("C++/CLI")]
        CppCLI = 3785,

        [EnumDisplayName("The Soapbox 2.0")]
        SoapBox2 = 1536756,

        [EnumDisplayName("Visual Basic")]
        VB = 1646,

        [EnumDisplayName("Silverlight / WPF")]
        WpfSL = 1004257,

        [EnumDisplayName(".NET Framework")]
        DotNet = 1650,

        [EnumDisplayName("ATL / WTL / STL")]
        AtlWtlStl = 4486,

        [EnumDisplayName("COM")]
        Com = 1648,

        [EnumDisplayName("Mobile")]
        Mobile = 13695,

        [EnumDisplayName("Web Development")]
        WebDev = 1640,

        [EnumDisplayName("Database")]
        Database = 1725,

        [EnumDisplayName("Hardware & Devices")]
        Hardware = 186301,

        [EnumDisplayName("System Admin")]
        SysAdmin = 1644,

        [EnumDisplayName("The Back Room")]
        BackRoom = 2605,
    }
}
