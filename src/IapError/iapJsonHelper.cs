/*
 * Holds the data shapes that JsonUtility fills from the JSON strings the purchase plugin passes
 * back: one for errors, and a tree of Response, Result and Status for successes. Each class has
 * public fields that match JSON keys, plus a ToString that builds a labelled multi-line dump for
 * the debug log. Response prints its Result, and the Result prints every Product.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IapError {

    /// <summary>
    /// The error callbacks fill this type. JSON keys that are absent leave their fields null, and
    /// ToString then prints empty text after each label.
    /// </summary>
    [Serializable]
    public class Error { 
        public string requestId;                        // 요청 ID
        public string errorCode;                        // 에러코드
        public string errorMessage;                     // 에러메시지

        public string ToString() {
            System.Text.StringBuilder s = new System.Text.StringBuilder("[Error]\n");
            s.Append("requestId: " + this.requestId + "\n");
            s.Append("errorCode: " + this.errorCode + "\n");
            s.Append("errorMessage: " + this.errorMessage + "\n");
            return s.ToString();
        }
    }

}

namespace IapResponse {
    [Serializable]
    public class Status {
        public string code;                             // 결과코드
        public string message;                          // 결과메시지

        public string ToString() {
            System.Text.StringBuilder s = new System.Text.StringBuilder("[Status]\n");
            s.Append("code: " + this.code + "\n");
            s.Append("message: " + this.message + "\n");
            return s.ToString();
        }
    }

    /// <summary>
    /// Serves both payment output (txid and receipt, which later go to receipt verification) and
    /// purchase-history output (count and the product list).
    /// </summary>
    [Serializable]
    public class Result {
        public string message;                          // 결과메시지
        public string code;                             // 결과코드
        public string txid;                             // 결제 트랜잭션 아이디
        public string receipt;                          // 결제 트랜잭션 서명값/시리얼 정보
        public int count;                               // 기구매 상품 정보 조회 결과 개수
        public List<Product> product;                  // 기구매 상품 정보 조회 결과 리스트

        public string ToString() {
            System.Text.StringBuilder s = new System.Text.StringBuilder("[Result]\n");
            s.Append("message: " + this.message + "\n");
            s.Append("code: " + this.code + "\n");
            s.Append("txid: " + this.txid + "\n");
            s.Append("receipt: " + this.receipt + "\n");
            s.Append("count: " + this.count + "\n");

            // A null list prints nothing after count instead of throwing.
            if( product != null ) {
                foreach (Product p in product) {
                    s.Append( p.ToString() );
                }
            }
            
            return s.ToString();
        }
    }

    [Serializable]
    public class Response {
        public string api_version;                      // api 버전
        public string identifier;                       // 요청시 전달한 유니크 아이디
        public string method;                           // 요청 API
        public Result result;                           // 응답 메시지
        public string ToString() {
            System.Text.StringBuilder s = new System.Text.StringBuilder("[Response]\n");
            s.Append("api_version: " + this.api_version + "\n");
            s.Append("identifier: " + this.identifier + "\n");
            s.Append("method: " + this.method + "\n");

            // A missing result leaves only the three header lines; otherwise the Result block
            // follows after a blank line.
            if(this.result != null) {
                s.Append("\n" + this.result.ToString());
            }

            return s.ToString();
        }
    }
}
