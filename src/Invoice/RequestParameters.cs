/*
 * Holds the JSON body sent to the payment request endpoint, with mobile and email folded into a
 * two-slot metadata array.
 */
namespace ZalvaZo.Portable.Invoice
{
    public class RequestParameters
    {
        public string merchant_id { get; set; }
        public string amount { get; set; }
        public string description { get; set; }
        public string callback_url { get; set; }
        /// <summary>
        /// Always has length 2: slot 0 holds the mobile and slot 1 the email. Either slot stays
        /// null when its argument is null.
        /// </summary>
        public string[] metadata { get; set; }

        /// <summary>
        /// The mobile and email arguments are not kept as properties of their own. They reach the
        /// serialized body only through metadata.
        /// </summary>
        public RequestParameters(string merchant_id,
            string amount,
            string description,
            string callback_url,
            string mobile,
            string email
            )
        {
            this.merchant_id = merchant_id;
            this.amount = amount;
            this.description = description;
            this.callback_url = callback_url;
            this.metadata = new string[2];
            if (mobile != null)
            {
                metadata[0] = mobile;
            }
            if (email != null)
            {
                metadata[1] = email;
            }
        }
    }
}
