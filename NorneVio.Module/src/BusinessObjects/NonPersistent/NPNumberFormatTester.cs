/*
 * Lets a user try a number format string and see the text it produces. The FormatString and
 * ResultString setters both raise PropertyChanged, so a view shows the result as soon as
 * GetResultString stores it. Setting FormatString does not trigger formatting, so GetResultString
 * runs only when something calls it.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Reports;
using DevExpress.Persistent.Base;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [XafDisplayName("Test number format string")]
    public class NPNumberFormatTester : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace;
        string fFormatString;
        string fResultString;

        void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public NPNumberFormatTester()
        {
        }

        [Browsable(false)]
        public int ID { get; set; }
        /// <summary>
        /// ImmediatePostData sends each edit to the object at once; the setter only stores the
        /// value and announces the change.
        /// </summary>
        [ImmediatePostData, XafDisplayName("Format string")]
        public string FormatString
        {
            get
            {
                return fFormatString;
            }
            set
            {
                fFormatString = value;
                OnPropertyChanged("FormatString");
            }
        }
        [XafDisplayName("Resulting string")]
        public string ResultString
        {
            get
            {
                return fResultString;
            }
            set
            {
                fResultString = value;
                OnPropertyChanged("ResultString");
            }
        }

        /// <summary>
        /// Formats the string with four fixed sample arguments: {0} is the integer 17, {1} is a
        /// date, and {2} and {3} are strings. For example, "{0:D5}" gives "00017" and "{1:yyyy}"
        /// gives "2017". A reference beyond {3}, unbalanced braces or a null format string makes
        /// String.Format throw. The catch turns every such failure into a fixed error text instead
        /// of letting it escape.
        /// </summary>
        public void GetResultString()
        {
            try
            {
                ResultString = String.Format(FormatString, 17, new DateTime(2017, 5, 18), "Google", "EUR");
            }
            catch (Exception)
            {
                ResultString = "Wrong format string";
            }
        }

        void IXafEntityObject.OnCreated() { }
        void IXafEntityObject.OnLoaded() { }
        void IXafEntityObject.OnSaving() { }

        IObjectSpace IObjectSpaceLink.ObjectSpace { get { return objectSpace; } set { objectSpace = value; } }
    }
}
