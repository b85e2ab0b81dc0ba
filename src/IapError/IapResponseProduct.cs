/*
 * A serializable product record of id and status whose ToString gives a "[Product]" header, an id
 * line and, when status is set, the status's own text.
 */
using System;

namespace IapResponse {
    [Serializable]
    public class Product {
        public string id;                               // 상품 ID
        public Status status;                           // 상품 상태

        public override string ToString() {
            System.Text.StringBuilder s = new System.Text.StringBuilder("[Product]\n");
            s.Append("id: " + this.id + "\n");
            if (this.status != null)
                s.Append(this.status.ToString());
            return s.ToString();
        }
    }
}
