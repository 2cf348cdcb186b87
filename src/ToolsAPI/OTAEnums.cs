using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.ToolsAPI
{
    /// <summary>
    /// OTASearchDirection = (sdForward, sdBackward);
    /// </summary>
    [ComVisible(true)]
    [Guid("D583EF6C-A6FA-4aff-B01E-98512A6854FB")]
    public enum OTASearchDirection
    {
        /// <summary>
        /// A zero-initialised value reads as sdForward.
        /// </summary>
        sdForward,
        sdBackward
    }

    /// <summary>
    /// OTAOperation
    /// </summary>
    [Guid("7B0CE205-9CF5-48bf-8B99-AA79B56885C2")]
    [ComVisible(true)]
    public enum OTAOperation
    {
        /// <summary>
        /// A zero-initialised value reads as opInsert.
        /// </summary>
        opInsert,
        opRemove
    }

    /// <summary>
    /// OTACompileMode
    /// </summary>
    [Guid("AA8F5D3C-59E9-49ab-8752-99242D45F0C3")]
    [ComVisible(true)]
    public enum OTACompileMode
    {
        /// <summary>
        /// The values are 0 to 3 in declaration order.
        /// </summary>
        cmOTAMake,
        cmOTABuild,
        cmOTACheck,
        cmOTAMakeUnit
    }

    /// <summary>
    /// OTASyntaxAttributes
    /// </summary>
    [Guid("7EBEE111-C01F-42cc-8B48-2F758E028D52")]
    [ComVisible(true)]
    public enum OTASyntaxAttributes
    {
        atWhiteSpace, atComment, atReservedWord, atIdentifier, atSymbol, atString, atNumber, atFloat,
        atOctal, atHex, atCharacter, atPreproc, atIllegal, atAssembler, SyntaxOff, MarkedBlock,
        /// <summary>
        /// Counting from atWhiteSpace = 0 gives atHotLink = 17. atTags jumps to 20, leaving 18 and
        /// 19 unnamed. atAttrNames, atAttrValues and atScripts are 21, 22 and 23, and RightMargin
        /// is fixed at 37. Inserting a member before atHotLink shifts every value up to 17.
        /// </summary>
        SearchMatch, atHotLink, atTags = 20, atAttrNames, atAttrValues, atScripts, RightMargin = 37
    }

    /// <summary>
    /// OTABlockType = (btInclusive, btLine, btColumn, btNonInclusive, btUnknown);
    /// </summary>
    [Guid("91F1E920-963E-4c6d-84BA-BF405C60F2A3")]
    [ComVisible(true)]
    public enum OTABlockType
    {
        /// <summary>
        /// The default value is btInclusive (0), not btUnknown (4).
        /// </summary>
        btInclusive, btLine, btColumn, btNonInclusive, btUnknown
    }

    /// <summary>
    /// OTAMoveCursorMasks
    /// </summary>
    [Flags]
    [ComVisible(true)]
    [Guid("80EF0B90-6382-4ffd-A2DD-814AF59E31EE")]
    public enum OTAMoveCursorMasks
    {
        /// <summary>
        /// The values 0 to 5 are a counted choice, not bits. mmSkipLeft is also 0 and so equals
        /// mmSkipWord. Compare value &amp; 0x0F with == rather than using HasFlag:
        /// HasFlag(mmSkipWhite) is true for mmSkipNonWhite, because 3 &amp; 2 == 2. For example,
        /// mmSkipNonWhite | mmSkipRight = 0x13.
        /// </summary>
        mmSkipWord, mmSkipNonWord, mmSkipWhite, mmSkipNonWhite, mmSkipSpecial, mmSkipNonSpecial, 
        mmSkipLeft = 0x0000, mmSkipRight = 0x0010, mmSkipStream = 0x0020
    }

    /// <summary>
    /// OTARipFlags (rfBackward, [rfIncludeUpperAlphaChars, rfIncludeLowerAlphaChars], rfIncludeAlphaChars, rfIncludeNumericChars,
    /// rfIncludeSpecialChars, rfInvertLegalChars);
    /// </summary>
    [Flags]
    [ComVisible(true)]
    [Guid("EFDD00F0-A9B0-45fc-B06C-6ADC187022DF")]
    public enum OTARipFlags
    {
        /// <summary>
        /// rfIncludeAlphaChars (3) is rfIncludeUpperAlphaChars | rfIncludeLowerAlphaChars. The
        /// direction and invert bits sit far above the character bits. For example, letters and
        /// digits searched backward = 3 | 4 | 0x100 = 0x107.
        /// </summary>
        rfBackward = 0x100,
        rfInvertLegalChars = 0x1000,
        rfIncludeUpperAlphaChars = 1,
        rfIncludeLowerAlphaChars = 2,
        rfIncludeAlphaChars = 3,
        rfIncludeNumericChars = 4,
        rfIncludeSpecialChars = 8
    }

    /// <summary>
    /// OTALineFlags (lfCurrentEIP, lfBreakpointEnabled, lfBreakpointDisabled, lfBreakpointInvalid, lfErrorLine);
    /// </summary>
    [Guid("A25A7AE9-F887-4d53-9178-5A213F87E73C")]
    [ComVisible(true)]
    [Flags]
    public enum OTALineFlags
    {
        /// <summary>
        /// Each member is its own bit, and all of them fit in a byte. For example, an enabled
        /// breakpoint on an error line = 2 | 16 = 18.
        /// </summary>
        lfCurrentEIP = 1,
        lfBreakpointEnabled = 2,
        lfBreakpointDisabled = 4,
        lfBreakpointInvalid = 8,
        lfErrorLine = 16,
        lfBreakpointVerified = 32,
        lfBackgroundBkpt = 64,
        lfBackgroupEIP = 128
    }

    /// <summary>
    /// OTATypeKind = (tkUnknown, tkInteger, tkChar, tkEnumeration, tkFloat, tkString, tkSet, tkClass, tkMethod,
    /// tkWChar, tkLString, tkWString, tkVariant, tkArray, tkRecord, tkInterface, tkInt64, tkDynArray);
    /// </summary>
    [ComVisible(true)]
    [Guid("CEC3B1DD-76A6-4d00-AD95-8C26F3B19963")]
    public enum OTATypeKind
    {
        /// <summary>
        /// tkUnknown is 0 and so is the default, and tkDynArray is 17.
        /// </summary>
        tkUnknown, tkInteger, tkChar, tkEnumeration, tkFloat, tkString, tkSet, tkClass, tkMethod,
        tkWChar, tkLString, tkWString, tkVariant, tkArray, tkRecord, tkInterface, tkInt64, tkDynArray
    }

    /// <summary>
    /// OTAMenuItemLocation (otamlBefore, otamlAfter, otamlChild);
    /// </summary>
    [ComVisible(true)]
    [Guid("E674740E-C27D-42f3-8570-33BE8F2CEEE2")]
    public enum OTAMenuItemLocation
    {
        /// <summary>
        /// A zero-initialised value reads as otamlBefore.
        /// </summary>
        otamlBefore, otamlAfter, otamlChild
    }

    /// <summary>
    /// OTAMessageKind = (mkHint, mkWarn, mkError, mkFatal, mkInfo);
    /// </summary>
    [Guid("F2F1231F-B225-40e4-8365-0688CF189C17")]
    [ComVisible(true)]
    public enum OTAMessageKind : byte
    {
        otamkHint,
        otamkWarn,
        otamkError,
        otamkFatal,
        otamkInfo
    }

    /// <summary>
    /// OTAAffect (afNothing, afTop, afLeft, afBottom, afRight, afHCenter, afVCenter, afHSpace, afVSpace,
    /// afHWinCenter, afVWinCenter, afHSpaceInc, afHSpaceDec, afHSpaceDel, afVSpaceInc, afVSpaceDec,
    /// afVSpaceDel, afAlignToGrid, afSnapToGrid, afSendToBack, afBringToFront);
    /// </summary>
    [ComVisible(true)]
    [Guid("878F34C4-8CC9-4289-A3B7-8264A541DB74")]
    public enum OTAAffect
    {
        /// <summary>
        /// The values run from afNothing = 0 to afBringToFront = 20, in declaration order.
        /// </summary>
        afNothing, afTop, afLeft, afBottom, afRight, afHCenter, afVCenter, afHSpace, afVSpace,
        afHWinCenter, afVWinCenter, afHSpaceInc, afHSpaceDec, afHSpaceDel, afVSpaceInc, afVSpaceDec,
        afVSpaceDel, afAlignToGrid, afSnapToGrid, afSendToBack, afBringToFront
    }

    /// <summary>
    /// There is no member for 0, so the default value means no style is set. For example, both
    /// lists requested manually = 0x1 | 0x2 | 0x80 = 0x83.
    /// </summary>
    [Flags]
    [ComVisible(true)]
    [Guid("78F7D6B0-2B2E-43a8-8A1E-1AA8BED71188")]
    public enum OTACodeCompleteStyle
    {
        csCodelist = 0x1,
        csParamList = 0x2,
        csManual = 0x80
    }
}
