/*
 * Lets a user try a purchase-order number format string and see its output. It follows the same
 * pattern as the number tester: both setters raise PropertyChanged, and setting FormatString does
 * not format anything until GetResultString is called. The only difference is the sample argument
 * list, which has seven entries.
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
    [XafDisplayName("Test PO number format string")]
    public class NPNumberPOFormatTester : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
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

        public NPNumberPOFormatTester()
        {
        }

        [Browsable(false)]
        public int ID { get; set; }
        /// <summary>
        /// ImmediatePostData sends each edit to the object at once; formatting still waits for an
        /// explicit GetResultString call.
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
        /// Formats with seven fixed sample arguments: {0} is the integer 34, {1} is a text, {2} and
        /// {3} are dates, {4} is the integer 4, and {5} and {6} are strings. For example, "{0:D4}"
        /// gives "0034" and "{1}/{0}" gives "FJ-2018-181/34". "{7}", bad braces or a null format
        /// string throw, and the catch stores a fixed error text instead.
        /// </summary>
        public void GetResultString()
        {
            try
            {
                ResultString = String.Format(FormatString, 34, "FJ-2018-181", new DateTime(2018, 01, 16), new DateTime(2018, 01, 11), 4, "JKF", "Google");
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
