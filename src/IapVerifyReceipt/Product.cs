/*
 * A serializable record of one product entry, held in public fields so it can be filled or written
 * by field name, with a ToString that puts each field on its own labelled line.
 */
using System;
using System.Text;

namespace IapVerifyReceipt {
	[Serializable]
	public class Product
    {
        public string bp_info;
        public string tid;
        public string detail_pname;
        public string product_id;
        public double charge_amount;
        public override string ToString()
        {
            StringBuilder output = new StringBuilder("[Product]\n");
            output.Append("bp_info: " + bp_info + "\n");
            output.Append("tid: " + tid + "\n");
            output.Append("detail_pname: " + detail_pname + "\n");
            output.Append("product_id: " + product_id + "\n");
            // The double is joined with the current culture, so the decimal separator can be a
            // comma, e.g. 1.5 may print as "1,5".
            output.Append("charge_amount: " + charge_amount + "\n");
            return output.ToString();
        }
    }
}
