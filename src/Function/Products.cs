/*
 * Serializable record that pairs a product id string with an integer product type, both set by the
 * constructor.
 */
using System;
using UnityEngine;

namespace Function {
    [Serializable]
    public class Products
    {
        public string id;
        public int productType;

        public Products(string p_id, int p_productType)
        {
            id = p_id;
            productType = p_productType;
        }
    }
}
