/*
 * Declares the COM interfaces and native structs through which a managed property page is hosted
 * by an OLE property frame. The frame calls IPropertyPage2 to place, show and apply the page, and
 * the page reports changes back through IPropertyPageSite. The structs mirror Win32 layouts for
 * marshalling.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.PropertyFrame.Com
{
    [ComImport]
    [Guid("01E44665-24AC-101B-84ED-08002B2EC713")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPropertyPage2 : IPropertyPage
    {
        /// <summary>
        /// Base members are redeclared with new, in base order, because interop builds the vtable
        /// from this interface's own declarations, so EditProperty must stay last.
        /// </summary>
        new void SetPageSite(
            [In]IPropertyPageSite pPageSite);

        new void Activate(
            [In]IntPtr hWndParent,
            [In]ref RECT pRect,
            [In, MarshalAs(UnmanagedType.Bool)]Boolean bModal);

        new void Deactivate();

        new void GetPageInfo(
            [In, Out] ref PROPPAGEINFO pPageInfo);

        new void SetObjects(
            [In] UInt32 cObjects,
            [In][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.IUnknown, SizeParamIndex = 0)] Object[] ppUnk);

        new void Show([In]UInt32 nCmdShow);

        new void Move(
            [In]ref RECT pRect);

        /// <summary>
        /// PreserveSig passes the HRESULT back unchanged, so a success code other than S_OK arrives
        /// as a value instead of being lost.
        /// </summary>
        [PreserveSig]
        new Int32 IsPageDirty();

        [PreserveSig]
        new Int32 Apply();

        new void Help(
            [In, MarshalAs(UnmanagedType.LPWStr)]String pszHelpDir);

        [PreserveSig]
        new Int32 TranslateAccelerator(
            [In]ref Interop.Win32Native.User32.MSG pMsg);

        void EditProperty(
            [In]Int32 dispID);
    }

    [ComImport]
    [Guid("B196B28C-BAB4-101A-B69C-00AA00341D07")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPropertyPageSite
    {
        /// <summary>
        /// dwFlags carries PROPPAGESTATUS values.
        /// </summary>
        void OnStatusChange(
            [In]UInt32 dwFlags);

        void GetLocaleID(
            out UInt32 pLocaleID);

        void GetPageContainer(
            [MarshalAs(UnmanagedType.IUnknown)]out Object ppUnk);

        [PreserveSig]
        Int32 TranslateAccelerator(
            [In]ref Interop.Win32Native.User32.MSG pMsg);
    }

    struct PROPPAGEINFO
    {
        /// <summary>
        /// Field order and types must match the native layout; the pointer fields hold native
        /// strings rather than String.
        /// </summary>
        internal UInt32 cb;
        internal IntPtr pszTitle;
        internal SIZE size;
        internal IntPtr pszDocString;
        internal IntPtr pszHelpFile;
        internal UInt32 dwHelpContext;
    };

    [Flags]
    internal enum PROPPAGESTATUS
    {
        /// <summary>
        /// Values are single bits, so DIRTY and VALIDATE can be combined as 0x3.
        /// </summary>
        PROPPAGESTATUS_DIRTY = 0x00001,
        PROPPAGESTATUS_VALIDATE = 0x00002,
        PROPPAGESTATUS_CLEAN = 0x00004
    }

    struct RECT
    {
        internal Int32 left;
        internal Int32 top;
        /// <summary>
        /// Edges, not sizes: left 10 and right 110 give a width of 100.
        /// </summary>
        internal Int32 right;
        internal Int32 bottom;
    }

    struct SIZE
    {
        internal Int32 cx;
        internal Int32 cy;
    }
}
