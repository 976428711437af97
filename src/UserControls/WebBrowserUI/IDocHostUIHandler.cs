using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using mshtml;

namespace Core.UserControls.WebBrowserUI
{
    /// <summary> 
    /// Exposes methods that allow an host application to replace the browser's user interface, 
    /// reserve space for extra UI elements, translate accelerators, replace the browser's scrollbars, and so forth. 
    /// </summary> 
    /// <remarks> 
    /// Required web browser control interface to customize the web browser.
    /// </remarks> 
    [GuidAttribute("bd3f23c0-d43e-11cf-893b-00aa00bdce1a")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IDocHostUIHandler
    {
        /// <summary>
        /// MSHTML calls these methods by slot position, so their order, the GUID and the IUnknown
        /// base must match the native interface exactly; reordering or inserting a method shifts
        /// every later call. PreserveSig methods hand their result straight back.
        /// TranslateAccelerator lacks PreserveSig, so HtmlControl reports its S_OK or S_FALSE
        /// through the HResult of a thrown COMException. ShowContextMenu returns its code as uint.
        /// </summary>
        [PreserveSig]
        uint ShowContextMenu(
            [In, MarshalAs(UnmanagedType.U4)]   UInt32 dwID,
            [In]                                ref tagPOINT pPoint,
            [In, MarshalAs(UnmanagedType.IUnknown)]       object pcmdtReserved,
            [In, MarshalAs(UnmanagedType.IDispatch)]      object pdispReserved);

        /// <summary>
        /// Retrieves the information about user interface (UI) capabilities.
        /// </summary>
        /// <param name="theHostUIInfo">Pointer to a DOCHOSTUIINFO containing the UI capabilities of the host. See remarks. </param>
        /// <returns>
        /// If the method succeeds, the return value is S_OK.
        /// If the host does not wish to alter its default UI, it should return E_NOTIMPL.
        /// </returns>
        /// <remarks>
        /// The MSHTML engine calls GetHostInfo to initialize the pInfo structure with host UI information (for example, 
        /// whether the host has limited UI, using system-standard UI for window borders, popup menus, and so forth) each 
        /// time the engine initializes itself. The engine initializes the structure with the default values of cbSize equals 
        /// to zero and dwFlags equals to DOCHOSTUIFLAG_DIALOG, not a dialog, from the See IHTMLDocument2.gif interface.
        /// 
        /// A host can provide any, all, or none of the structure members for a DOCHOSTUIINFO structure provided it is careful 
        /// with the client size of the host window and any DHTML that relies on window size.
        /// </remarks>
        [PreserveSig]
        void GetHostInfo(
            [In, Out]   ref DOCHOSTUIINFO theHostUIInfo);

        /// <summary>
        /// Replaces the browser's menus and toolbars.
        /// </summary>
        [PreserveSig]
        void ShowUI(
            [In, MarshalAs(UnmanagedType.U4)]   UInt32 dwID,
            [In, MarshalAs(UnmanagedType.Interface)]       IntPtr pActiveObject,
            [In, MarshalAs(UnmanagedType.Interface)]       IntPtr pCommandTarget,
            [In, MarshalAs(UnmanagedType.Interface)]       IntPtr pFrame,
            [In, MarshalAs(UnmanagedType.Interface)]       IntPtr pDoc);

        /// <summary>
        ///  Hides the browser's menus and toolbars.
        /// </summary>
        [PreserveSig]
        void HideUI();

        /// <summary>
        /// Updates the browser's user interface (UI).
        /// </summary>
        [PreserveSig]
        void UpdateUI();

        /// <summary>
        /// Called from within the IOleInPlaceActiveObject::EnableModeless method.
        /// </summary>
        [PreserveSig]
        void EnableModeless(
            [In] int fEnable);

        /// <summary>
        /// Called to notify the host that the window that is associated with the object performing the in-place 
        /// activation has been activated or deactivated.
        /// </summary>
        [PreserveSig]
        void OnDocWindowActivate(
        [In] int fActivate);

        /// <summary>
        /// Called by the object performing the in-place activation to notify the host that its top-level frame window 
        /// has been activated or deactivated.
        /// </summary>
        [PreserveSig]
        void OnFrameWindowActivate(
            [In] int fActivate);

        /// <summary>
        /// Called by an in-place active object to negotiate space for toolbars.
        /// </summary>
        [PreserveSig]
        void ResizeBorder(
            [In]                                ref tagRECT prcBorder,
            [In, MarshalAs(UnmanagedType.Interface)]       IntPtr pUIWindow,
            [In]                                int fRameWindow);

        /// <summary>
        /// Allows the host to process message and keyboard events for accelerator keys before passing them on to the browser.
        /// </summary>
        /// <returns>S_OK The host has processed the accelerator key and the method returns without passing it on to the 
        /// browser object for any further processing.
        ///          E_NOTIMPL The object should process the specified keystroke.
        ///          E_FAIL,S_FALSE</returns>
        /// <remarks>The return value cannot be zero (0) because it is used as the callback for the COleControlSite::PreTranslateMsg 
        /// and CSite::TranslateAccelerator methods. The ATL client site and document site classes do not implement this 
        /// method. Their objects delegate calls to their document's host UI handler.</remarks>

        void TranslateAccelerator([In]                                ref tagMSG lpMsg,
            [In]                                ref Guid pguidCmdGroup,
            [In]                                uint nCmdID);

        /// <summary>
        /// Retrieves a specific subkey of the overall subkey of the host.
        /// </summary>
        [PreserveSig]
        void GetOptionKeyPath(
            [In, Out]                           ref string pchKey,
            [In, MarshalAs(UnmanagedType.U4)]   UInt32 dw); // 32-bit maximum 

        /// <summary>
        /// Allows the host to replace the browser's drop target.
        /// </summary>
        [PreserveSig]
        void GetDropTarget(
            [In, MarshalAs(UnmanagedType.Interface)]    IntPtr pDropTarget,
            [In, Out, MarshalAs(UnmanagedType.Interface)]  ref IntPtr ppDropTarget);

        /// <summary>
        /// Retrieves the IDispatch interface of the host's Object Model.
        /// </summary>
        [PreserveSig]
        void GetExternal(
            [Out, MarshalAs(UnmanagedType.IDispatch)]  out object ppDispatch);




        /// <summary>
        /// Enables the host to modify the URL to be loaded.
        /// </summary>
        [PreserveSig]
        void TranslateUrl(
            [In, MarshalAs(UnmanagedType.U4)]
            UInt32 dwTranslate,
            [In, MarshalAs(UnmanagedType.LPWStr)]
            String strURLIn,
            [In, Out, MarshalAs(UnmanagedType.LPWStr)]
            ref String pstrURLOut);


        /// <summary>
        /// Allows the host to specify a data object that overrides the MSHTML engine's own data object.
        /// </summary>
        [PreserveSig]
        void FilterDataObject(
            [In, MarshalAs(UnmanagedType.Interface)    ]System.Windows.Forms.IDataObject pDO,
            [In, Out, MarshalAs(UnmanagedType.Interface)]  ref System.Windows.Forms.IDataObject ppDORet);
    }
}
