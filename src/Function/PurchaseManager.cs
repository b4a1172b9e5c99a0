/*
 * Buys app store products, or restores the ones already owned, and either path marks the save as
 * ad-free. A purchase goes to AppStore.Buy by product id. Only a paid answer saves the change and
 * sends the price to GameSdksManager. A restore checks every product id against
 * AppStore.OwnedProducts. Both paths end in Apply, which sets REMOVE_ADS, saves, and refreshes the
 * settings view's ads display if that view exists.
 */
using UnityEngine;

namespace Function {
    /// <summary>
    /// Buys and restores the products through the app store. Every product removes the ads.
    /// </summary>
    public class PurchaseManager : MonoBehaviour
    {
        private static PurchaseManager _instance;
        public static PurchaseManager Instance { get { return _instance; } }

        /// <summary>
        /// OnPurchaseClicked takes an index into this array, so 0 is the only valid index.
        /// </summary>
        public Products[] products = { new Products("remove_ads", 0) };

        void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// An unpaid answer changes nothing.
        /// </summary>
        public void OnPurchaseClicked(int p_index)
        {
            AppStore.Buy(products[p_index].id, (p_paid, p_price) =>
            {
                if (p_paid)
                {
                    Apply();
                    GameSdksManager.SendPurchaseEvent(p_price);
                }
            });
        }

        public void RestorePurchases()
        {
            System.Collections.Generic.List<string> t_owned = AppStore.OwnedProducts();
            foreach (Products t_product in products)
            {
                // Apply runs once for each owned product, so every match saves again.
                if (t_owned.Contains(t_product.id))
                {
                    Apply();
                }
            }
        }

        void Apply()
        {
            GameDataManager.Instance.gameData.REMOVE_ADS = 1;
            GameDataManager.Instance.Save();
            if (View_set.Instance != null)
            {
                View_set.Instance.RefreshAdsShow();
            }
        }
    }
}
