/*
 * Builds a license-status request for a data contract serializer. The constructor copies the
 * license number, hardware id, product site code and a three-part version from an IProductInfo.
 * Each data member setter stores a value and raises PropertyChanged only when the new value is a
 * different object. Edition is not set by the constructor and stays null unless assigned. The
 * product info is kept for the ProductInfo property but has no DataMember, so the data contract
 * serializer leaves it out.
 */
namespace Devart.LicensingService
{
	using Devart.Shell;
	using System.Diagnostics;
	using System.Runtime.Serialization;
	using System;
	using System.ServiceModel;
	using System.Text;

	/// <summary>
	/// The contract name and namespace, not the C# name, decide how the type is matched on the
	/// wire, and ExtensionData keeps members this type does not know when a received object is sent
	/// back.
	/// </summary>
	[DataContract(Name="LicenseStatusRequest", Namespace="http://schemas.datacontract.org/2004/07/Devart.DataLayer.Models"), System.Diagnostics.DebuggerStepThroughAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.SerializableAttribute()]
	internal class LicenseStatusRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        private readonly IProductInfo productInfo;
        /// <summary>
        /// NonSerialized keeps extension data out of the binary serialization that the Serializable
        /// attribute enables.
        /// </summary>
        [NonSerialized()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets binary deserialization accept data where this field is absent,
        /// leaving it null.
        /// </summary>
        [OptionalField()]
        private string EditionField;
        
        [OptionalField()]
        private string HardwareIdField;
        
        [OptionalField()]
        private string LicenseNumberField;
        
        [OptionalField()]
        private string ProductField;

        [OptionalField()]
        private global::System.Version VersionField;
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
        
        [DataMember()]
        internal string Edition {
            get { return this.EditionField; }
            set {
                // The comparison is by reference, so an equal string held in another instance is
                // stored and raises the event again, while the same instance is ignored.
                if ((object.ReferenceEquals(this.EditionField, value) != true)) {
                    this.EditionField = value;
                    this.RaisePropertyChanged("Edition");
                }
            }
        }
        
        [DataMember()]
        internal string HardwareId {
            get { return this.HardwareIdField; }
            set {
                if ((object.ReferenceEquals(this.HardwareIdField, value) != true)) {
                    this.HardwareIdField = value;
                    this.RaisePropertyChanged("HardwareId");
                }
            }
        }
        
        [DataMember()]
        internal string LicenseNumber {
            get { return this.LicenseNumberField; }
            set {
                if ((object.ReferenceEquals(this.LicenseNumberField, value) != true)) {
                    this.LicenseNumberField = value;
                    this.RaisePropertyChanged("LicenseNumber");
                }
            }
        }
        
        [DataMember()]
        internal string Product {
            get { return this.ProductField; }
            set {
                if ((object.ReferenceEquals(this.ProductField, value) != true)) {
                    this.ProductField = value;
                    this.RaisePropertyChanged("Product");
                }
            }
        }

        /// <summary>
        /// Construct request from product info
        /// </summary>
        public LicenseStatusRequest(IProductInfo productInfo, string licenseNumber, string hardwareId)
        {
            this.productInfo = productInfo;
            // No handler can be attached yet, so the property changes raised during construction
            // reach no one.
            this.HardwareId = hardwareId;
            this.LicenseNumber = licenseNumber;
            Product = productInfo.GetString("SiteCode");
            Version = new Version(productInfo.Version.Major, productInfo.Version.Minor, productInfo.Version.Build, 0);
        }

        internal IProductInfo ProductInfo
        {
            get { return productInfo; }
        }

        [DataMember()]
        internal Version Version
        {
            get { return VersionField; }
            set
            {
                if (!(object.ReferenceEquals(VersionField, value)))
                {
                    VersionField = value;
                    RaisePropertyChanged("Version");
                }
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a NullReferenceException.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
