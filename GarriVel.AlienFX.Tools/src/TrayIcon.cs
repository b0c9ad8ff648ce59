/*
 * Wraps a Windows Forms NotifyIcon behind an interface for balloon and context-menu operations.
 * TrayIcon owns the NotifyIcon: Release unsubscribes, disposes and nulls it, after which most
 * calls do nothing until Show or Hide recreates it with the default icon, text and title. It
 * remembers the last balloon's icon type, so clicking an error balloon in Full mode shows
 * BallonClickedText. Double-clicks are relayed through its own DoubleClick event only once
 * ChangeContextMenu has wired them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GarriVel.AlienFX.Tools.Classes;
using GarriVel.Tools;
using GarriVel.AlienFX.Tools.Properties;

namespace GarriVel.AlienFX.Tools
{
    #region Interface TrayIconOperations
    public interface TrayIconOperations
    {
        TrayIcon Icon { set; }
        void ShowBalloon(string msg, ToolTipIcon iconType);
        void ChangeContextMenu(ContextMenu menu);
    }
    #endregion

    public class TrayIcon
    {
        /// <summary>
        /// Passed to ShowBalloonTip as a timeout in milliseconds.
        /// </summary>
        private const int _timeOut = 1000;

        private NotifyIcon _icon;
        /// <summary>
        /// Icon type of the most recent balloon, checked when a balloon is clicked.
        /// </summary>
        private ToolTipIcon _lastBalloonShown;

        public TrayIcon()
        {
            _icon = new NotifyIcon();
            _lastBalloonShown = ToolTipIcon.None;
            Initialize();
        }

        public event EventHandler DoubleClick;

        /// <summary>
        /// Shown in a message box when an error balloon is clicked.
        /// </summary>
        public string BallonClickedText { get; set; }

        public string BalloonTipTitle
        {
            get { return _icon == null ? null : _icon.BalloonTipTitle; }
            set { if (_icon != null) _icon.BalloonTipTitle = value; }
        }

        /// <summary>
        /// Shared by the constructor and by Show/Hide when they recreate the icon after
        /// Release.
        /// </summary>
        private void Initialize()
        {
            _icon.Icon = ImagesLoader.AlienOFFIcon;
            _icon.BalloonTipTitle = ApplicationSettings.ProductName;
            _icon.Text = ApplicationSettings.ProductName;
            _icon.BalloonTipIcon = ToolTipIcon.None;
            // Subscribed here and removed in Release, so each NotifyIcon carries one click
            // handler.
            _icon.BalloonTipClicked += icon_BalloonTipClicked;
        }

        public void Release()
        {
            if (_icon == null) { return; }
            _icon.BalloonTipClicked -= icon_BalloonTipClicked;
            _icon.Dispose();
            _icon = null;
        }

        public void Show()
        {
            if (_icon == null)
            {
                // A recreated icon gets only the defaults; a changed icon, the context menu and
                // the double-click wiring must be restored by the caller.
                _icon = new NotifyIcon();
                Initialize();
            }

            _icon.Visible = true;
        }

        public void Hide()
        {
            if (_icon == null)
            {
                _icon = new NotifyIcon();
                Initialize();
            }

            _icon.Visible = false;
        }

        public void ChangeToolTip(string toolTipText)
        {
            const int MAX_SIZE = 64;
            const int COPIED_CHARS = 29;

            if (_icon == null) { return; }
            // Texts of 64 characters or more keep the first and last 29 with " ... " between,
            // giving 63, within NotifyIcon's text limit; e.g. a 70-character text keeps characters
            // 0–28 and 41–69.
            if (toolTipText.Length >= MAX_SIZE)
            {
                string firstPart = toolTipText.Substring(0, COPIED_CHARS);
                string secondPart = toolTipText.Substring(toolTipText.Length - COPIED_CHARS);
                toolTipText = string.Format("{0} ... {1}", firstPart, secondPart);
            }

            _icon.Text = toolTipText;
        }

        public void ChangeContextMenu(ContextMenu menu)
        {
            if (_icon == null) { return; }
            _icon.ContextMenu = menu;
            // Removed first, so a rebuilt menu leaves one handler.
            _icon.DoubleClick -= icon_DoubleClick;
            _icon.DoubleClick += icon_DoubleClick;
        }

        public void ShowBalloon(string text, ToolTipIcon iconType)
        {
            if (_icon == null) { return; }

            _icon.BalloonTipIcon = iconType;

            _lastBalloonShown = iconType;
            _icon.BalloonTipText = text;
            _icon.ShowBalloonTip(_timeOut);
        }

        public void ChangeIcon(Icon icon)
        {
            if (_icon == null) { return; }
            _icon.Icon = icon;
        }

        private void icon_BalloonTipClicked(object sender, EventArgs e)
        {
            // Only error balloons react, and only in Full mode.
            if (_lastBalloonShown != ToolTipIcon.Error) { return; }
            if (UIModeServiceProvider.IsFullMode == false) { return; }

            string msg = BallonClickedText;
            MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), msg);
        }

        private void OnDoubleClick()
        {
            // Raised with a null sender and null arguments.
            if (DoubleClick != null) { DoubleClick(null, null); }
        }

        private void icon_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick();
        }
    }
}
