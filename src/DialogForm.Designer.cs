using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

using torneTec.Common.MessageHandler;
using torneTec.Common.OptionsPages;
using torneTec.Common.PropertyFrame.Com;

using Drawing = System.Drawing;

namespace torneTec.Common.PropertyFrame
{
    internal class DialogForm : Form
    {
        #region Private Members
        private static string messageModuleName = "UserManager";
        private const int MessageMainModuleNumber = 45;
        private const int MessageSubModuleNumber = 1;
        private List<IOptionsPageSite> pages = new List<IOptionsPageSite>();
        private IOptionsPageSite currentPage;
        private Drawing.Size initialPageSize;

        private IMessageHandler messageHandler;
        #endregion

        #region Creation
        internal DialogForm(string title, object[] oleObjects, Guid[] olePages, bool isResizable)
        {
            SuspendLayout();

            InitializeComponent();
            Text = title;

            if (isResizable)
            {
                FormBorderStyle = FormBorderStyle.Sizable;
                SizeGripStyle = SizeGripStyle.Show;
            }

            CreatePropertyPages(oleObjects, olePages);
            CreateOptionPages();
            pages.Sort((left, right) => string.Compare(left.Title, right.Title, StringComparison.CurrentCulture));
            pagesListBox.DataSource = pages;
            pagesListBox.DisplayMember = "Title";

            ResumeLayout();
        }
        #endregion

        #region Internal Members
        internal Drawing.Rectangle PageRect
        {
            get
            {
                return pagesPanel.Bounds;
            }
        }

        internal IMessageHandler MessageHandler
        {
            get
            {
                if (messageHandler == null)
                {
                    messageHandler = MessageHandlerFactory.CreateMessageHandler(MessageMainModuleNumber, MessageSubModuleNumber, messageModuleName);
                }

                return messageHandler;
            }
        }

        public override bool PreProcessMessage(ref Message msg)
        {
            bool isPreProcessed = false;
            if (currentPage != null)
            {
                isPreProcessed = currentPage.PreProcessMessage(ref msg);
            }

            if (!isPreProcessed)
            {
                isPreProcessed = base.PreProcessMessage(ref msg);
            }

            return isPreProcessed;
        }

        internal void HandlePageTab(bool tabForward)
        {
            if (tabForward)
            {
                okButton.Focus();
            }
            else
            {
                pagesListBox.Focus();
            }
        }

        internal void SetPageModified()
        {
            UpdateButtons();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// <inheritdoc cref="Form.OnLoad(EventArgs)"/>
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Size = new Drawing.Size(Width + initialPageSize.Width - pagesPanel.Width, Height + initialPageSize.Height + 1 - pagesPanel.Height);

            MinimumSize = Size;
            pagesPanel.Visible = false;
            base.OnLoad(e);

            if (pagesListBox.Items.Count > 0)
            {
                pagesListBox.SelectedIndex = 0;
                currentPage = (IOptionsPageSite)pagesListBox.Items[0];
                currentPage.Show();
            }

            pagesListBox.SelectedIndexChanged += new EventHandler(PagesListBoxSelectedIndexChanged);
            UpdateButtons();
        }

        /// <summary>
        /// <inheritdoc cref="Form.ProcessDialogKey(Keys)"/>
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            bool isProcessed = false;
            if (currentPage != null)
            {
                if (keyData == Keys.Tab)
                {
                    if (pagesListBox.ContainsFocus)
                    {
                        isProcessed = currentPage.TabInto(true);
                    }
                }
                else if (keyData == (Keys.Shift | Keys.Tab))
                {
                    if (okButton.ContainsFocus)
                    {
                        isProcessed = currentPage.TabInto(false);
                    }
                }
            }

            if (!isProcessed)
            {
                isProcessed = base.ProcessDialogKey(keyData);
            }

            return isProcessed;
        }

        /// <summary>
        /// <inheritdoc cref="Form.OnFormClosing(FormClosingEventArgs)"/>
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            if (!e.Cancel && DialogResult == DialogResult.OK)
            {
                if (currentPage != null && currentPage.IsModified && !currentPage.Validate())
                {
                    e.Cancel = true;
                    return;
                }

                foreach (IOptionsPageSite page in pages)
                {
                    page.SaveChanges();
                }
            }
        }

        /// <summary>
        /// <inheritdoc cref="Form.OnHelpRequested(HelpEventArgs)"/>
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs e)
        {
            if (currentPage != null)
            {
                currentPage.OpenHelp();
                e.Handled = true;
            }

            base.OnHelpRequested(e);
        }

        /// <summary>
        /// <inheritdoc cref="Form.OnPaint(PaintEventArgs)"/>
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (Drawing.SolidBrush sb = new Drawing.SolidBrush(Drawing.Color.FromKnownColor(Drawing.KnownColor.ControlDark)))
            {
                var pageRect = PageRect;
                pageRect.Location = new Drawing.Point(pageRect.Left, pageRect.Bottom);
                pageRect.Height = 1;

                e.Graphics.FillRectangle(sb, pageRect);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Form.OnSizeChanged(EventArgs)"/>
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (currentPage != null)
            {
                currentPage.Move(PageRect);
            }
        }

        /// <summary>
        /// <inheritdoc cref="Form.Dispose(bool)"/>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                pagesListBox.SelectedIndexChanged -= new EventHandler(PagesListBoxSelectedIndexChanged);
                foreach (IOptionsPageSite page in pages)
                {
                    page.Dispose();
                }
                pages.Clear();
                messageHandler = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        static Drawing.Size GetMinimalSize(UIElement uiElement)
        {
            Drawing.Size size = new(0, 0);

            if (uiElement is FrameworkElement fe)
            {
                using HwndSource source = new(new HwndSourceParameters());
                
                HwndTarget? hwndTarget = source.CompositionTarget;
                
                if (hwndTarget != null)
                {
                    Vector hwndMinSize = hwndTarget.TransformToDevice.Transform(new Vector(fe.MinWidth, fe.MinHeight));
                    try
                    {
                        size.Width = Convert.ToInt32(hwndMinSize.X);
                        size.Height = Convert.ToInt32(hwndMinSize.Y);
                    }
                    catch (Exception)
                    {
                        size = new Drawing.Size(0, 0);
                    }
                }
            }

            return size;
        }

        #region Private Methods
        private void CreatePropertyPages(object[] oleObjects, Guid[] olePages)
        {
            foreach (Guid page in olePages)
            {
                Type type = Type.GetTypeFromCLSID(page, false);
                if (type != null)
                {
                    try
                    {
                        IPropertyPage propertyPage = (IPropertyPage)Activator.CreateInstance(type);
                        if (propertyPage != null)
                        {
                            OlePropertyView view = new OlePropertyView(this, oleObjects, propertyPage);
                            pages.Add(view);
                            SetMinimalPageSize(view.PreferredSize);
                        }
                        else
                        {
                            MessageHandler.SubmitMessage(new Messages.CannotCreatePage(page.ToString()), null);
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException com)
                    {
                        string message = string.Format("0x{0:X}, {1}", com.ErrorCode, com.Message);
                        MessageHandler.SubmitMessage(new Messages.CannotCreatePageEx(page.ToString(), message), null);
                    }
                }
                else
                {
                    MessageHandler.SubmitMessage(new Messages.CannotCreatePage(page.ToString()), null);
                }
            }
        }

        private void SetMinimalPageSize(Drawing.Size size)
        {
            if (size.Width > initialPageSize.Width)
            {
                initialPageSize.Width = size.Width;
            }

            if (size.Height > initialPageSize.Height)
            {
                initialPageSize.Height = size.Height;
            }
        }

        private void CreateOptionPages()
        {
            OptionsPageRequest pageRequest = OptionsPageRequest.Instance;
            if (pageRequest != null)
            {
                PageRequestedEventArgs args = new PageRequestedEventArgs();
                pageRequest.OnPageRequested(args);

                if (args.Pages != null)
                {
                    foreach (var page in args.Pages)
                    {
                        IOptionsPage iPage = page.Item1;
                        object nativeView = page.Item2;

                        if (iPage != null && nativeView != null)
                        {
                            Drawing.Size size = new Drawing.Size(0, 0);
                            Control control = null;

                            if (nativeView is UIElement uiElement)
                            {
                                size = GetMinimalSize(uiElement);
                                control = new System.Windows.Forms.Integration.ElementHost() { Child = uiElement };
                            }
                            else
                            {
                                control = nativeView as Control;
                                if (control != null)
                                {
                                    size = control.MinimumSize;
                                }
                            }

                            if (control != null)
                            {
                                control.Visible = false;
                                control.Parent = this;

                                OptionsPageSite pageSite = new OptionsPageSite(this, iPage, control);
                                pages.Add(pageSite);
                                SetMinimalPageSize(size);
                            }
                            else
                            {
                                MessageHandler.SubmitMessage(new Messages.CannotCreatePage(iPage.Title), null);
                            }
                        }
                        else
                        {
                            MessageHandler.SubmitMessage(new Messages.CannotCreatePage(null), null);
                        }
                    }
                }
            }
        }
        #endregion

        #region UI
        private void UpdateButtons()
        {
            applyButton.Enabled = currentPage != null && currentPage.IsModified;
        }
        #endregion

        #region Events
        private void PagesListBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            IOptionsPageSite page = (IOptionsPageSite)pagesListBox.SelectedItem;
            if (currentPage == null)
            {
                currentPage = page;
                currentPage.Show();

                pagesListBox.Focus();
            }
            else if (page != currentPage)
            {
                if (!currentPage.IsModified || currentPage.Validate())
                {
                    currentPage.Hide();
                    currentPage = page;
                    currentPage.Show();

                    pagesListBox.Focus();
                }
                else
                {
                    pagesListBox.SelectedItem = currentPage;
                }
            }

            UpdateButtons();
        }
        #endregion

        #region GUI Events
        void ApplyButtonClick(object sender, EventArgs e)
        {
            if (currentPage != null)
            {
                if (currentPage.IsModified)
                {
                    if (currentPage.Validate())
                    {
                        currentPage.SaveChanges();
                    }
                }
                UpdateButtons();
            }
        }

        void HelpButtonClick(object sender, EventArgs e)
        {
            if (currentPage != null)
            {
                currentPage.OpenHelp();
            }
        }
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pagesPanel;
        private System.Windows.Forms.ListBox pagesListBox;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button okButton;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogForm));
            this.pagesPanel = new System.Windows.Forms.Panel();
            this.pagesListBox = new System.Windows.Forms.ListBox();
            this.helpButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pagesPanel
            // 
            resources.ApplyResources(this.pagesPanel, "pagesPanel");
            this.pagesPanel.Name = "pagesPanel";
            // 
            // pagesListBox
            // 
            resources.ApplyResources(this.pagesListBox, "pagesListBox");
            this.pagesListBox.FormattingEnabled = true;
            this.pagesListBox.Name = "pagesListBox";
            this.pagesListBox.Sorted = true;
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.HelpButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.Name = "applyButton";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.ApplyButtonClick);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // DialogForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.pagesListBox);
            this.Controls.Add(this.pagesPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
