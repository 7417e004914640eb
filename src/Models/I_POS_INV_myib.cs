/*
 * Maps invoice request and response XML documents to classes for XmlSerializer, with element and
 * attribute names fixed by the Xml attributes rather than by the property names. A request root
 * (I_INVOICES or INVOICES) holds header fields and an INVOICE_DATA list of XmlItem entries. Each
 * XmlItem can nest further XmlItem entries through INV_DETAILS. INVOICES adds state members that
 * call OnPropertyChanged: a status code, a selection flag, and TrnMainBaseModel objects, plus a
 * FileInfo. RESPONSE mirrors the request header and carries a per-invoice XmlResponseItem result
 * with its ERROR_LIST.
 */
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace POS.Models
{
    #region
    /// <summary>
    /// Represents one invoice line. The INV_DETAILS member makes the type recursive, so a line may
    /// contain its own list of lines.
    /// </summary>
    [XmlRoot(ElementName = "Item")]
    public class XmlItem
    {
        [XmlElement(ElementName = "PROD_ID")]
        public string PROD_ID { get; set; }
        [XmlElement(ElementName = "PROD_NAME")]
        public string PROD_NAME { get; set; }
        [XmlElement(ElementName = "UNIT")]
        public string UNIT { get; set; }
        /// <summary>
        /// VAT_APPLICABLE and IS_EXP_SALES are bools, so XmlSerializer reads and writes them as
        /// xs:boolean text.
        /// </summary>
        [XmlElement(ElementName = "VAT_APPLICABLE")]
        public bool VAT_APPLICABLE { get; set; }
        [XmlElement(ElementName = "QUANTITY")]
        public decimal QUANTITY { get; set; }
        [XmlElement(ElementName = "RATE")]
        public decimal RATE { get; set; }
        [XmlElement(ElementName = "REFINV_NO")]
        public string REFINV_NO { get; set; }
        [XmlElement(ElementName = "PAYMENT_MODE")]
        public string PAYMENT_MODE { get; set; }
        [XmlElement(ElementName = "IS_EXP_SALES")]
        public bool IS_EXP_SALES { get; set; }
        [XmlElement(ElementName = "CURRENCY")]
        public string CURRENCY { get; set; }
        [XmlElement(ElementName = "INV_TYPE")]
        public string INV_TYPE { get; set; }
        [XmlElement(ElementName = "INV_DETAILS")]
        public INV_DETAILS INV_DETAILS { get; set; }
        [XmlElement(ElementName = "CUST_ADDRESS")]
        public string CUST_ADDRESS { get; set; }
        [XmlElement(ElementName = "FOREXRATE")]
        public decimal FOREXRATE { get; set; }
        [XmlElement(ElementName = "CUST_NAME")]
        public string CUST_NAME { get; set; }
        [XmlElement(ElementName = "CUST_PAN")]
        public string CUST_PAN { get; set; }
        /// <summary>
        /// PERIOD_NUMBER, REF_NUMBER and EXAM_DATE are kept as strings, as are the REQ_DATE and
        /// REQ_TIME headers, so no date or number parsing happens during serialization or
        /// deserialization.
        /// </summary>
        [XmlElement(ElementName = "PERIOD_NUMBER")]
        public string PERIOD_NUMBER { get; set; }
        [XmlElement(ElementName = "REF_NUMBER")]
        public string REF_NUMBER { get; set; }
        [XmlElement(ElementName = "EXAM_DATE")]
        public string EXAM_DATE { get; set; }
        [XmlElement(ElementName = "REMARKS")]
        public string REMARKS { get; set; }
    }

    [XmlRoot(ElementName = "INV_DETAILS")]
    public class INV_DETAILS
    {
        /// <summary>
        /// XmlElement on a list makes each XmlItem a repeated Item child directly under
        /// INV_DETAILS, with no extra wrapper element.
        /// </summary>
        [XmlElement(ElementName = "Item")]
        public List<XmlItem> Item { get; set; }
    }

    [XmlRoot(ElementName = "INVOICE_DATA")]
    public class INVOICE_DATA
    {
        [XmlElement(ElementName = "Item")]
        public List<XmlItem> Item { get; set; }
    }


    [XmlRoot(ElementName = "I_INVOICES")]
    public class I_INVOICES
    {
        [XmlElement(ElementName = "REQUEST_ID")]
        public string REQUEST_ID { get; set; }
        [XmlElement(ElementName = "COMP_CODE")]
        public string COMP_CODE { get; set; }
        [XmlElement(ElementName = "REQ_DATE")]
        public string REQ_DATE { get; set; }
        [XmlElement(ElementName = "REQ_TIME")]
        public string REQ_TIME { get; set; }
        [XmlElement(ElementName = "INVOICE_DATA")]
        public INVOICE_DATA INVOICE_DATA { get; set; }
        /// <summary>
        /// This is written as the noNamespaceSchemaLocation attribute in the XML Schema instance
        /// namespace. Xsi below is placed in the reserved xmlns namespace.
        /// </summary>
        [XmlAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string NoNamespaceSchemaLocation { get; set; }
        [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsi { get; set; }

        /// <summary>
        /// XmlIgnore keeps the file reference out of the XML, so deserialization never sets it and
        /// code must assign it.
        /// </summary>
        [XmlIgnore]
        public FileInfo FileInfo { get; set; }
    }   
    #endregion

    /// <summary>
    /// Declares the same elements and attributes as I_INVOICES but under the root INVOICES.
    /// XmlSerializer checks the root name, so a document must be read with the class whose root
    /// matches it.
    /// </summary>
    [XmlRoot(ElementName = "INVOICES")]
    public class INVOICES : BaseModel
    {
        [XmlElement(ElementName = "REQUEST_ID")]
        public string REQUEST_ID { get; set; }
        [XmlElement(ElementName = "COMP_CODE")]
        public string COMP_CODE { get; set; }
        [XmlElement(ElementName = "REQ_DATE")]
        public string REQ_DATE { get; set; }
        [XmlElement(ElementName = "REQ_TIME")]
        public string REQ_TIME { get; set; }
        [XmlElement(ElementName = "INVOICE_DATA")]
        public INVOICE_DATA INVOICE_DATA { get; set; }
        [XmlAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string NoNamespaceSchemaLocation { get; set; }
        [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsi { get; set; }

        private int _Status;
        public int Status
        {
            get { return _Status; }
            set
            {
                _Status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Both this field and the property below are public. Assigning the field directly skips
        /// the OnPropertyChanged call.
        /// </summary>
        public TrnMainBaseModel _TrnMainBaseModelObj;
        public TrnMainBaseModel TrnMainBaseModelObj
        {
            get { return _TrnMainBaseModelObj; }
            set
            {
                _TrnMainBaseModelObj = value;
                OnPropertyChanged("TrnMainBaseModelObj");
            }
        }

        private ObservableCollection<TrnMainBaseModel> _TrnMainBaseModelObjList;
        public ObservableCollection<TrnMainBaseModel> TrnMainBaseModelObjList
        {
            get { return _TrnMainBaseModelObjList; }
            set
            {
                _TrnMainBaseModelObjList = value;
                OnPropertyChanged("TrnMainBaseModelObjList");
            }
        }

        public FileInfo FileInfo { get; set; }

        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
    #region Response
    [XmlRoot(ElementName = "RESPONSE")]
    public class RESPONSE
    {
        [XmlElement(ElementName = "REQUEST_ID")]
        public string REQUEST_ID { get; set; }
        [XmlElement(ElementName = "COMP_CODE")]
        public string COMP_CODE { get; set; }
        [XmlElement(ElementName = "REQ_DATE")]
        public string REQ_DATE { get; set; }
        [XmlElement(ElementName = "REQ_TIME")]
        public string REQ_TIME { get; set; }
        [XmlElement(ElementName = "RESPONSE_DATA")]
        public RESPONSE_DATA RESPONSE_DATA { get; set; }
    }

    [XmlRoot(ElementName = "RESPONSE_DATA")]
    public class RESPONSE_DATA
    {
        [XmlElement(ElementName = "Item")]
        public List<XmlResponseItem> Item { get; set; }
        /// <summary>
        /// The list starts empty, so a fresh RESPONSE_DATA accepts Add calls right away, and
        /// deserialization appends Item elements to this list.
        /// </summary>
        public RESPONSE_DATA()
        {
            Item = new List<XmlResponseItem>();
        }
    }

    [XmlRoot(ElementName = "Item")]
    public class XmlResponseItem
    {
        [XmlElement(ElementName = "REFINV_NO")]
        public string REFINV_NO { get; set; }
        [XmlElement(ElementName = "STATUS")]
        public string STATUS { get; set; }
        [XmlElement(ElementName = "INV_NO")]
        public string INV_NO { get; set; }
        /// <summary>
        /// ERROR_LIST groups the Error entries for this result; each Error holds FIELD_NAME and
        /// ERROR_MESSAGE as plain text.
        /// </summary>
        [XmlElement(ElementName = "ERROR_LIST")]
        public ERROR_LIST ERROR_LIST { get; set; }
    }

    [XmlRoot(ElementName = "ERROR_LIST")]
    public class ERROR_LIST
    {
        /// <summary>
        /// Each Error is a repeated Error child of ERROR_LIST. Because the constructor below
        /// creates an empty list, an ERROR_LIST with no errors gives an empty list rather than
        /// null.
        /// </summary>
        [XmlElement(ElementName = "Error")]
        public List<Error> ErrorList { get; set; }

        public ERROR_LIST()
        {
            ErrorList = new List<Error>();
        }
    }
    [XmlRoot(ElementName = "Error")]
    public class Error
    {
        [XmlElement(ElementName = "FIELD_NAME")]
        public string FIELD_NAME { get; set; }
        [XmlElement(ElementName = "ERROR_MESSAGE")]
        public string ERROR_MESSAGE { get; set; }
    }
    #endregion

}
