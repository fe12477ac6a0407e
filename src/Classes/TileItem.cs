/*
 * Two bindable row models. Each property writes its private field only when the value differs,
 * then raises PropertyChanged with the property's name, so bound XAML updates when MainPage
 * rewrites a tile. TileItem holds the data for one connectivity tile, including the LinkID that
 * drives the settings launch and the pinned-tile key. AppOptionsView follows the same pattern with
 * four strings.
 */
using System;
using System.ComponentModel;

namespace QuanoTro.Classes
{
    /// <summary>
    /// One connectivity tile. MainPage binds it in its list, refreshes it, and passes it to
    /// AppTileHelper to build a Start tile's front and back.
    /// </summary>
    public class TileItem : INotifyPropertyChanged
    {
        #region COLUMNS
        /// <summary>
        /// Each field backs the property of the same name and is written only through that
        /// property's setter.
        /// </summary>
        private string imageUri;
        private string linkUri;
        private int linkID;
        private string title;
        private string notification;
        private string message;
        private string groupTag;  
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is subscribed. The null check avoids invoking a null
        /// delegate.
        /// </summary>
        private void NotifyPropertyChanged(String val)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(val));
            }
        }

        #region PROPERTIES
        /// <summary>
        /// Computed from the notification field: null or "" gives false, and any other text gives
        /// true. It has no setter and raises no change event of its own.
        /// </summary>
        public bool DisplayNotification {
            get {
                return !string.IsNullOrEmpty(this.notification);
            } 
        }

        public string ImageUri
        {
            get
            {
                return this.imageUri;
            }

            set
            {
                // String != compares by value, so assigning equal text raises no event. The same
                // holds for the other string properties.
                if (value != this.imageUri)
                {
                    this.imageUri = value;
                    NotifyPropertyChanged("ImageUri");
                }
            }
        }
        public string LinkUri
        {
            get
            {
                return this.linkUri;
            }

            set
            {
                if (value != this.linkUri)
                {
                    this.linkUri = value;
                    NotifyPropertyChanged("LinkUri");
                }
            }
        }
        /// <summary>
        /// Holds an AppTileValues member cast to int. It is compared with those members in
        /// RefreshThisTile and LaunchTarget, and appended to AppTileHelper._URI_PREFIX to find the
        /// pinned tile.
        /// </summary>
        public int LinkID
        {
            get
            {
                return this.linkID;
            }

            set
            {
                if (value != this.linkID)
                {
                    this.linkID = value;
                    NotifyPropertyChanged("LinkID");
                }
            }
        }
        /// <summary>
        /// Shown on the list row and used as both the front and back title of a pinned tile.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                if (value != this.title)
                {
                    this.title = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }
        public string Notification
        {
            get
            {
                return this.notification;
            }

            set
            {
                if (value != this.notification)
                {
                    this.notification = value;
                    NotifyPropertyChanged("Notification");
                }
            }
        }
        /// <summary>
        /// Becomes the pinned tile's back content. AppTileHelper keeps it whole when the trimmed
        /// length is under 35, and otherwise keeps 34 characters and adds "...".
        /// </summary>
        public string Message
        {
            get
            {
                return this.message;
            }

            set
            {
                if (value != this.message)
                {
                    this.message = value;
                    NotifyPropertyChanged("Message");
                }
            }
        }
        /// <summary>
        /// MainPage sets the same group text on all four items.
        /// </summary>
        public string GroupTag
        {
            get
            {
                return this.groupTag;
            }

            set
            {
                if (value != this.groupTag)
                {
                    this.groupTag = value;
                    NotifyPropertyChanged("GroupTag");
                }
            }
        } 
        #endregion
    }

    /// <summary>
    /// A row model with an image, option text, extra info and a link string, using the same
    /// change-only notifying setters as TileItem.
    /// </summary>
    public class AppOptionsView : INotifyPropertyChanged
    {
        #region COLUMNS
        private string imageUri;
        private string optionText;
        private string extraInfo;
        private string linkUri;
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String val)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(val));
            }
        }

        #region PROPERTIES
        public string ImageUri
        {
            get
            {
                return this.imageUri;
            }

            set
            {
                if (value != this.imageUri)
                {
                    this.imageUri = value;
                    NotifyPropertyChanged("ImageUri");
                }
            }
        }
        public string OptionText
        {
            get
            {
                return this.optionText;
            }

            set
            {
                if (value != this.optionText)
                {
                    this.optionText = value;
                    NotifyPropertyChanged("OptionText");
                }
            }
        }
        public string ExtraInfo
        {
            get
            {
                return this.extraInfo;
            }

            set
            {
                if (value != this.extraInfo)
                {
                    this.extraInfo = value;
                    NotifyPropertyChanged("ExtraInfo");
                }
            }
        }
        public string LinkUri
        {
            get
            {
                return this.linkUri;
            }

            set
            {
                if (value != this.linkUri)
                {
                    this.linkUri = value;
                    NotifyPropertyChanged("LinkUri");
                }
            }
        } 
        #endregion
    }
}
