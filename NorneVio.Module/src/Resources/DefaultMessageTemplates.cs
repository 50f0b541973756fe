/*
 * The default texts of the message templates the program seeds (purchase order, invoice, job
 * offer, login details, payment reminder, quote) and of the vendor registration mail. The texts
 * are HTML, as the template editor stores them. The {Name} tokens are message-template tokens that
 * the mail sender replaces when a message is built. Register is the exception: it is filled with
 * string.Format, {0} first name, {1} portal address, {2} user name, {3} password, {4} company name,
 * so it must not contain other braces.
 */

namespace NorneVio.Module.Resources
{
    /// <summary>
    /// Every text is a get-only static property with no backing field, so a caller that edits a
    /// seeded template changes its own copy, never these defaults.
    /// </summary>
    public static class DefaultMessageTemplates
    {
        /// <summary>
        /// The purchase order mail carries the full job card, with price and files, and signs with
        /// {SenderEmail}.
        /// </summary>
        public static string PO
        {
            get
            {
                // Amount and currency stand side by side, so tokens giving 120.00 and EUR make the
                // line read "Amount: 120.00 EUR". The line breaks are HTML <br/> tags, which keep
                // the job card in a single paragraph.
                return "<p>Dear {RecipientFirstName},</p>"
                    + "<p>please find attached purchase order {AssignmentPONumber} for the following job:</p>"
                    + "<p>Job: {AssignmentJobName}<br/>"
                    + "Language pair: {AssignmentLanguagePair}<br/>"
                    + "Services: {AssignmentServices}<br/>"
                    + "Specialization: {AssignmentSpecialization}<br/>"
                    + "Weighted volume: {AssignmentWeightedVolume}<br/>"
                    + "Amount: {AssignmentAmount} {AssignmentCurrency}<br/>"
                    + "Deadline: {AssignmentDeadline}</p>"
                    + "<p>Instructions: {AssignmentInstructions}</p>"
                    + "<p>Files: {Files}</p>"
                    + "<p>Best regards,<br/>{SenderFirstName} {SenderLastName}<br/>{UserCompany}<br/>{SenderEmail}</p>";
            }
        }

        /// <summary>
        /// The invoice mail names the invoice by number and date and states the full amount and the
        /// term.
        /// </summary>
        public static string Invoice
        {
            get
            {
                // The signature adds {UserPhone} and {UserEmail}, as PaymentReminder and Quote do,
                // where PO uses {SenderEmail}.
                return "<p>Dear {RecipientFirstName},</p>"
                    + "<p>please find attached invoice {InvoiceNumber} of {InvoiceDate} "
                    + "for {InvoiceFullAmount} {InvoiceCurrencyName}, due on {InvoiceTerm}.</p>"
                    + "<p>Thank you for your business.</p>"
                    + "<p>Best regards,<br/>{SenderFirstName} {SenderLastName}<br/>{UserCompany}<br/>{UserPhone}<br/>{UserEmail}</p>";
            }
        }

        /// <summary>
        /// The job offer lists the same job card as PO but without amount, instructions or files.
        /// </summary>
        public static string JobOffer
        {
            get
            {
                // {AssignmentURL} gives the vendor a link to accept the job besides answering the
                // mail.
                return "<p>Dear {RecipientFirstName},</p>"
                    + "<p>we would like to offer you a new job:</p>"
                    + "<p>Job: {AssignmentJobName}<br/>"
                    + "Language pair: {AssignmentLanguagePair}<br/>"
                    + "Services: {AssignmentServices}<br/>"
                    + "Specialization: {AssignmentSpecialization}<br/>"
                    + "Weighted volume: {AssignmentWeightedVolume}<br/>"
                    + "Deadline: {AssignmentDeadline}</p>"
                    + "<p>Please let us know whether you can take it. You can also accept it here: {AssignmentURL}</p>"
                    + "<p>Best regards,<br/>{SenderFirstName} {SenderLastName}<br/>{UserCompany}</p>";
            }
        }

        /// <summary>
        /// The login mail gives the portal address and {RecipientLogin} but no password token.
        /// </summary>
        public static string Login
        {
            get
            {
                // The text sends the recipient back to the company for a password, since no
                // password is filled in.
                return "<p>Dear {RecipientFirstName},</p>"
                    + "<p>you can now sign in to the {UserCompany} portal at {UserWebPortal}.</p>"
                    + "<p>Your login: {RecipientLogin}</p>"
                    + "<p>If you do not know your password, please ask us for a new one.</p>"
                    + "<p>Best regards,<br/>{SenderFirstName} {SenderLastName}<br/>{UserCompany}</p>";
            }
        }

        /// <summary>
        /// The reminder states {InvoiceDueAmount}, where the Invoice text states
        /// {InvoiceFullAmount}.
        /// </summary>
        public static string PaymentReminder
        {
            get
            {
                // The same invoice number, date and term tokens as Invoice let the reminder point
                // to the mail sent earlier.
                return "<p>Dear {RecipientFirstName},</p>"
                    + "<p>according to our records, invoice {InvoiceNumber} of {InvoiceDate}, due on {InvoiceTerm}, "
                    + "is still open. The amount due is {InvoiceDueAmount} {InvoiceCurrencyName}.</p>"
                    + "<p>Please arrange the payment at your earliest convenience. "
                    + "If you have already paid, please disregard this message.</p>"
                    + "<p>Best regards,<br/>{SenderFirstName} {SenderLastName}<br/>{UserCompany}<br/>{UserPhone}<br/>{UserEmail}</p>";
            }
        }

        /// <summary>
        /// The quote mail signs with {QuoteCreatedBy} instead of the sender's first and last name.
        /// </summary>
        public static string Quote
        {
            get
            {
                // {QuoteItemsInfo} and {QuotePaymentPolicy} each fill a paragraph of their own.
                return "<p>Dear {RecipientFirstName},</p>"
                    + "<p>thank you for your enquiry. Please find attached our quotation {QuoteNumber} "
                    + "for {QuoteJobName} in the {JobLanguagePair} language pair.</p>"
                    + "<p>{QuoteItemsInfo}</p>"
                    + "<p>Total: {QuoteAmount} {QuoteCurrency}<br/>"
                    + "Delivery: {QuoteDeliveryTerms}<br/>"
                    + "Valid until: {QuoteDueDate}</p>"
                    + "<p>{QuotePaymentPolicy}</p>"
                    + "<p>Best regards,<br/>{QuoteCreatedBy}<br/>{UserCompany}<br/>{UserPhone}<br/>{UserEmail}</p>";
            }
        }

        /// <summary>
        /// Register is the only text with numbered placeholders, and {4} is used twice, which
        /// string.Format allows, so the company name opens the text and closes the signature.
        /// </summary>
        public static string Register
        {
            get
            {
                // A literal brace added to this text would have to be written doubled, as "{{" or
                // "}}", or string.Format throws a FormatException.
                return "<p>Dear {0},</p>"
                    + "<p>your vendor account with {4} has been created. You can sign in to the vendor portal at {1}.</p>"
                    + "<p>Login: {2}<br/>"
                    + "Password: {3}</p>"
                    + "<p>Please change the password after your first sign-in.</p>"
                    + "<p>Best regards,<br/>{4}</p>";
            }
        }
    }
}
