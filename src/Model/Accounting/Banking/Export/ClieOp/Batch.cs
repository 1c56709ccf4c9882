/*
 * Builds one batch of a ClieOp export. AddPost collects payment posts and keeps running totals.
 * ToString writes the batch records in order: opening, up to four fixed descriptions, the client
 * record, each post, and a closing record with those totals. AddPost checks each post against
 * TransactionFileType, which also picks the transaction group code; File.AddBatch sets that type
 * and BatchOrderNumber, so adding the batch to a file first decides which posts are accepted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp;
using Resource=CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource.ClieOp;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    // CALRIBEX.TELRARA.Utility (KeyGenerator) would otherwise capture the name.
    using Utility = CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Utility;

    [Serializable]
    public class Batch
    {
        public Batch(long bankaccountnumberfrom, DateTime requiredprocessdate, string clientname)
        {
            Posts = new List<Post>();
            FixedDescriptions = new List<string>();
           
            _bankaccountfrom = bankaccountnumberfrom;
            // Converted once to the numeric ClieOp date form that the client record is given.
            _requiredprocessdate = Utility.ClieOpDatum(requiredprocessdate);
            _clientname = clientname;
        }

        internal long BatchOrderNumber { get; set; }

        public List<Post> Posts { get; private set; }

        private long _postcount; 
        private readonly long _requiredprocessdate;
        private readonly string _clientname;
        private readonly long _bankaccountfrom;

        private long _amounttotal; 
        /// <summary>
        /// Sum of the client and counterparty account numbers of every post accepted by AddPost,
        /// written to the closing record as a total.
        /// </summary>
        private long _amounttotalbankaccounts;

        /// <summary>
        /// Direct-debit files get their own group code; every other file type uses the default
        /// code.
        /// </summary>
        private string TransactionGroup
        {
            get { return TransactionFileType != TransactionFileType.DirectDebit ? Resource.DefaultCodeForTransactionGroup : Resource.DirectDebitCodeForTransactionGroup; }
        }
        internal TransactionFileType TransactionFileType { get; set; }

        public void AddPost(Post post)
        {
            // Caps the batch at 9999 posts, so the 10000th call throws.
            if (Posts.Count >= 9999) throw new ArgumentException(Resource.CanNotAddPostMaximumIs9999);
            // The post's payment type must agree with the file type in both directions; either
            // mismatch throws with the same message.
            if (post.PostPaymentType != Post.PaymentType.DirectDebit && TransactionFileType == TransactionFileType.DirectDebit) throw new ArgumentException(Resource.CanNotAddBusinessPaymentTransactionToDirectDebitBatch);
            if (post.PostPaymentType == Post.PaymentType.DirectDebit && TransactionFileType != TransactionFileType.DirectDebit) throw new ArgumentException(Resource.CanNotAddBusinessPaymentTransactionToDirectDebitBatch);
            // An unset (zero) account on the post itself is filled with the batch's own account:
            // the receiving side for direct debits, the client side for other payments.
            if (post.BankAccountTo == 0 && post.PostPaymentType == Post.PaymentType.DirectDebit) post.BankAccountTo = _bankaccountfrom;
            if (post.BankAccountOfClient == 0 && post.PostPaymentType != Post.PaymentType.DirectDebit) post.BankAccountOfClient = _bankaccountfrom;

            // Totals change only here, so posts added straight to the public Posts list are not
            // counted.
            _amounttotal += post.Amount;

            // Both account numbers are added; for example, accounts 123456789 and 987654321 add
            // 1111111110 to the total.
            _amounttotalbankaccounts += post.BankAccountOfClient;
            _amounttotalbankaccounts += post.BankAccountTo;

            _postcount++;

            Posts.Add(post);
        }

        public List<string> FixedDescriptions { get; private set; }

        public void AddFixedDescription(string fixedDescription)
        {
            // At most four fixed descriptions are allowed, so the fifth call throws.
            if (FixedDescriptions.Count >= 4) throw new ArgumentException(Resource.CanNotAddFixedDescriptionMaximumIs4);
            FixedDescriptions.Add(fixedDescription);
        }

        /// <summary>
        /// Builds the text anew on each call and leaves the batch unchanged, so it can be called
        /// repeatedly.
        /// </summary>
        public string ToString()
        {
            var returnvalue = new StringBuilder();

            var openingbatch = new OpeningBatch { 
                Currency = Resource.DefaultCurrency, 
                BatchOrderNumber = BatchOrderNumber, 
                BankAccountFrom = _bankaccountfrom, 
                Transactiegroep = TransactionGroup
            };

            returnvalue.Append(openingbatch.ToString());

            foreach (var line in FixedDescriptions)
            {
                var fixedDescription = new FixedDescription();
                fixedDescription.ShortFixedDescription = line;
                returnvalue.Append(fixedDescription.ToString());
            }

            var ofClient = new OfClient {
                RequiredProcessDate = _requiredprocessdate, 
                Name = _clientname, 
                NAWCode = 1, 
                TestCode = "P"
            };

            returnvalue.Append(ofClient.ToString());

            foreach (var post in Posts)
            {
                returnvalue.Append(post.ToString());
            }

            // Uses _postcount rather than Posts.Count, so it reflects only posts that went through
            // AddPost.
            var closingbatch = new ClosingBatch
            {
                NumberOfPosts = _postcount, 
                AmountTotal = _amounttotal, 
                AmountTotalOfAccountNumbers = _amounttotalbankaccounts
            };

            returnvalue.Append(closingbatch.ToString());

            return returnvalue.ToString();
        }
    }
}
