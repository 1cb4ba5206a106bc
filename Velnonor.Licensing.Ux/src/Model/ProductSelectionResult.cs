/*
 * Pairs an integer login result with the chosen product name.
 */
namespace Velnonor.Licensing.Ux.Model
{
    internal class ProductSelectionResult
    {
        /// <summary>
        /// Used when no product was chosen; SelectedProduct becomes an empty string, not null.
        /// </summary>
        public ProductSelectionResult(int loginResult) : this(loginResult, string.Empty)
        {

        }

        public ProductSelectionResult(int loginResult, string selectedProduct)
        {
            LoginResult     = loginResult;
            SelectedProduct = selectedProduct;
        }

        public int LoginResult { get; set; }

        public string SelectedProduct { get; set; }
    }
}
