/*
 * Serializable holder for a receipt check result (status, detail, message, count and a product
 * list), with a readable text dump.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IapVerifyReceipt {
	[Serializable]
	public class VerifyReceipt
    {
        public int status;
        public string detail;
        public string message;
        public int count;
        public List<Product> product;
        public string ToString()
        {
            StringBuilder output = new StringBuilder("[VerifyReceipt]\n");
            output.Append("status: " + status + "\n");
            output.Append("detail: " + detail + "\n");
            output.Append("message: " + message + "\n");
            output.Append("count: " + count + "\n");
            // A null product list is skipped, so only the header fields are printed.
            if(product != null)
                foreach(Product p in product)
                    output.Append(p.ToString());
            return output.ToString();
        }
    }
}
