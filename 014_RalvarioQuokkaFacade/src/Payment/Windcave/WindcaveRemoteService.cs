/*
 * Carries every Windcave call over one HTTP exchange. A typed request is serialized to XML, and
 * the root element's attributes are replaced by the doScrHIT action and the merchant user and key.
 * The document is then posted as UTF-8 to the configured API URL, and the reply text is
 * deserialized into the caller's response type. The outgoing XML, logged before credentials are
 * added, and the raw reply are both written to the eftinfo log.
 */
using Ralvario.Infrastructure.Common.Helper;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Ralvario.Quokka.Common.Config;

namespace Ralvario.Quokka.Facade.Payment.Windcave
{
    public class WindcaveRemoteService: IWindcaveRemoteService
    {
        /// <summary>
        /// Name of the logger that receives request and reply bodies.
        /// </summary>
        const string LOGGER_NAME = "eftinfo";

        public ButtonResponse ButtonPressed(ButtonRequest request, MerchantMeta merchantMeta)
        {
            // Button presses read a ButtonResponse. Every other call here, including the receipt
            // request, reads a FinalStatusResponse.
            return XmlSerializeHelper.Deserialize<ButtonResponse>(RequestWindCave<ButtonRequest>(request, merchantMeta));
        }
        public FinalStatusResponse GetLastReceipt(ReceiptRequest request, MerchantMeta merchantMeta)
        {
            return XmlSerializeHelper.Deserialize<FinalStatusResponse>(RequestWindCave<ReceiptRequest>(request, merchantMeta));
        }
        public FinalStatusResponse MatchedRefund(MatchedRefundRequest request, MerchantMeta merchantMeta)
        {
            return XmlSerializeHelper.Deserialize<FinalStatusResponse>(RequestWindCave<MatchedRefundRequest>(request, merchantMeta));
        }
        public FinalStatusResponse QueryStatus(StatusRequest request, MerchantMeta merchantMeta)
        {
            return XmlSerializeHelper.Deserialize<FinalStatusResponse>(RequestWindCave<StatusRequest>(request, merchantMeta));
        }
        public FinalStatusResponse Transaction(TransactionRequest request, MerchantMeta merchantMeta)
        {
            return XmlSerializeHelper.Deserialize<FinalStatusResponse>(RequestWindCave<TransactionRequest>(request, merchantMeta));
        }
        public FinalStatusResponse UnmatchedRefund(UnmatchedRefundRequest request, MerchantMeta merchantMeta)
        {
            return XmlSerializeHelper.Deserialize<FinalStatusResponse>(RequestWindCave<UnmatchedRefundRequest>(request, merchantMeta));
        }

        private string RequestWindCave<T>(T request, MerchantMeta merchantMeta) where T : BaseRequest
        {
            // The URL is read from static configuration on each call. Every request type goes to
            // the same endpoint and is told apart only by its XML content.
            string url = QuokkaStaticConfig.Settings.WindcaveAPIUrl;
            var data = ConvertToXmlString(request, merchantMeta);
            return XmlRequest(url, data);
        }

        private string ConvertToXmlString<T>(T request, MerchantMeta merchantMeta) where T : BaseRequest
        {
            string xml = XmlSerializeHelper.Serializer(request);
            XmlDocument xmlDoc = new XmlDocument();
            // Parsing the serializer's output again lets the root element's attributes be stripped
            // and rebuilt as a fixed set.
            xmlDoc.LoadXml(xml);
            //remove default attribute
            xmlDoc.DocumentElement.RemoveAllAttributes();
            // Logged before the user and key are appended, so the logged XML carries neither
            // credential.
            LogHelper.CustomInfo(LOGGER_NAME, xmlDoc.DocumentElement.OuterXml);

            //create attributes
            XmlAttribute newAttribute;

            //create an action attribute
            newAttribute = xmlDoc.CreateAttribute("action");
            // Every request uses this same action; the element content carries the transaction
            // type.
            newAttribute.Value = "doScrHIT";
            xmlDoc.DocumentElement.Attributes.Append(newAttribute);

            //create another attribute
            newAttribute = xmlDoc.CreateAttribute("user");
            newAttribute.Value = merchantMeta.User;
            xmlDoc.DocumentElement.Attributes.Append(newAttribute);

            //create a third attribute
            newAttribute = xmlDoc.CreateAttribute("key");
            newAttribute.Value = merchantMeta.Key;
            xmlDoc.DocumentElement.Attributes.Append(newAttribute);
            // Only the root element's outer XML is returned, so no XML declaration comes before
            // it.
            return xmlDoc.DocumentElement.OuterXml;
        }

        /// <summary>
        /// Posts the body and returns the full reply text. A non-success HTTP status makes
        /// GetResponse throw a WebException, which is not caught here.
        /// </summary>
        private string XmlRequest(string url, string data)
        {
            WebRequest request = WebRequest.Create(url);
            request.Method = "post";
            request.ContentType = "text/xml";
            request.Headers.Add("charset:utf-8");
            Encoding encoding = Encoding.GetEncoding("utf-8");
            byte[] buf = encoding.GetBytes(data);
            // ContentLength is the UTF-8 byte count, which is larger than the character count when
            // the XML has non-ASCII text.
            request.ContentLength = buf.Length;
            request.GetRequestStream().Write(buf, 0, buf.Length);
            string result = "";
            using (var response = request.GetResponse() as HttpWebResponse)
            {
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(response.GetResponseStream(), encoding))
                {
                    result = streamReader.ReadToEnd();
                }
            }
            // Replies are logged in full before they are returned for deserialization.
            LogHelper.CustomInfo(LOGGER_NAME, result);
            return result;
        }

    }
}
