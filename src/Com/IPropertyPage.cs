using System;
using System.Runtime.InteropServices;
using torneTec.Common.Interop.Win32Native;

#pragma warning disable CS1591

#nullable enable

namespace torneTec.Common.PropertyFrame.Com
{
    /// <summary>
    /// The member order must match the COM vtable of IPropertyPage exactly; reordering, adding or
    /// removing members breaks every call into a page.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("B196B28D-BAB4-101A-B69C-00AA00341D07")]
    internal interface IPropertyPage
    {
        //*******************************************************************************
        // SetPageSite - chaining pages
        //*******************************************************************************

        void SetPageSite(
            [In]
            IPropertyPageSite? pPageSite);
        //*******************************************************************************
        // Activate - nice 'n metereological
        //*******************************************************************************

        void Activate(
            [In]
            IntPtr hWndParent,
            [In]
            ref RECT pRect,
            [In, MarshalAs(UnmanagedType.Bool)]
            bool bModal);
        //*******************************************************************************
        // Deactivate - moving along
        //*******************************************************************************
        void Deactivate();

        //*******************************************************************************
        // GetPageInfo - get page title, size, help infp
        //*******************************************************************************
        void GetPageInfo(
            [In, Out]
            ref PROPPAGEINFO pPageInfo);

        //*******************************************************************************
        // SetObjects - pass objects to polish
        //    Sent as an IUnknown*, may be 0
        //*******************************************************************************
        void SetObjects(
            [In]
            uint cObjects,
            [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.IUnknown, SizeParamIndex = 0)]
            object?[] ppUnk);

        //*******************************************************************************
        // Show - take the child window and toss it into the parent window somewhere
        //    Use ShowWindow(SW_SHOW/SW_HIDE equivalent flags
        //*******************************************************************************

        void Show(
            [In]
            uint nCmdShow);

        //*******************************************************************************
        // Move - move and resize the dude
        //    Uses parent of window to map parent rectangle into local coordinates
        //*******************************************************************************

        void Move(
            [In]
            ref RECT pRect);

        //*******************************************************************************
        // IsPageDirty - if user has changed page, the container should ask before
        //  removing the page.
        //*******************************************************************************
        [PreserveSig]
        int IsPageDirty();

        //*******************************************************************************
        // Apply - the master has spoken, remember your settings
        //*******************************************************************************
        [PreserveSig]
        int Apply();

        //*******************************************************************************
        // Help - dummy entry will only be called by PropertySheets, which also
        //  need to know if help is turned on at the page level so PropertyPages need to
        //  stay in step (it's a small world, make-believe after all)
        //*******************************************************************************

        void Help(
            [In, MarshalAs(UnmanagedType.LPWStr)] string pszHelpDir);
        //*******************************************************************************
        // TranslateAccelerator - in some hosting environments the container may need
        //  to bail on messages at the super-duper system wide hyper macro level
        //  and have no interest in translating nor feasting upon the spoils.
        //  Also, PropertySheets will use this to identify which page gets first
        //  crack at the message.
        //*******************************************************************************
        [PreserveSig]
        int TranslateAccelerator(
            [In]
            ref User32.MSG pMsg);
    }
}

#nullable restore

#pragma warning restore CS1591
