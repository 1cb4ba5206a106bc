/*
 * Keeps one LoggedInProduct record per client Guid and answers login-state, missing-feature and
 * context queries against it. A timer set up in the constructor calls KeepAlive on every record
 * every five minutes, starting five minutes after construction, on a thread-pool thread, while the
 * public methods use the same dictionary. A record leaves the dictionary only through
 * LogoutAndRemoveClient, either called directly or from GetLoginState after pruning leaves the
 * record empty.
 */
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Sentinel.Managers
{
    public class LogInManager : ILogInManager, IDisposable
    {
        private readonly System.Threading.Timer _keepAliveTimer;
        public LogInManager()
        {
            // The due time and the period are both five minutes, so the first keep-alive runs five
            // minutes after construction, not at once.
            _keepAliveTimer = new System.Threading.Timer(KeepAlive, null, TimeSpan.FromMinutes(5.0), TimeSpan.FromMinutes(5.0));
        }

        private void KeepAlive(object state)
        {
            foreach (LoggedInProduct product in _products.Values)
            {
                product.KeepAlive();
            }
        }

        private readonly Dictionary<Guid, LoggedInProduct> _products = new Dictionary<Guid, LoggedInProduct>();

        public bool HasAnyLoggedInProduct(Guid clientId)
        {
            return _products.ContainsKey(clientId) && _products[clientId].GetLoginState() != LoginState.NotLoggedIn;
        }

        public void AddLoggedInProduct(Guid clientId, LoggedInHaspProduct loggedInProduct)
        {
            // The client's first product creates the record, which takes its HaspId and ProductId
            // from that product.
            if (!_products.ContainsKey(clientId))
            {
                _products[clientId] = new LoggedInProduct(loggedInProduct.HaspId, loggedInProduct.ProductId, loggedInProduct.Features);
                return;
            }

            // If the record exists but reports NotLoggedIn, the new product is dropped rather than
            // added to it.
            if (!HasAnyLoggedInProduct(clientId))
            {
                return;
            }

            if (_products[clientId].ContainsLoggedInProduct(loggedInProduct))
            {
                return;
            }

            _products[clientId].AddLoggedInProduct(loggedInProduct);
        }

        public void LogoutAndRemoveClient(Guid clientId)
        {
            if (!_products.ContainsKey(clientId))
            {
                return;
            }

            _products[clientId].Logout();
            _products.Remove(clientId);
        }

        public LoginState GetLoginState(Guid clientId, IEnumerable<LicenseFeature> features)
        {
            if (!_products.ContainsKey(clientId))
            {
                return LoginState.NotLoggedIn;
            }

            // Pruning happens before the emptiness check. A record that pruning empties is logged
            // out and removed, so the next call takes the unknown-client path.
            _products[clientId].Prune();
            if (_products[clientId].IsEmpty)
            {
                LogoutAndRemoveClient(clientId);
                return LoginState.NotLoggedIn;
            }

            return _products[clientId].GetLoginState(features);
        }

        public IEnumerable<LicenseFeature> GetMissingFeatures(Guid clientId, IEnumerable<LicenseFeature> features)
        {
            if (!_products.ContainsKey(clientId))
            {
                return features;
            }

            return _products[clientId].GetMissingFeatures(features);
        }

        public bool Logout(Guid clientId, IEnumerable<LicenseFeature> features)
        {
            if (!_products.ContainsKey(clientId))
            {
                // An unknown client counts as already logged out, so callers see success.
                return true;
            }

            bool logout = _products[clientId].Logout(features);
            if (logout)
            {
                // Only a successful logout prunes, and the record stays in the dictionary even if
                // it is now empty. It is removed by the next GetLoginState call.
                _products[clientId].Prune();
            }

            return logout;
        }

        public (string containerId, int productId) GetLoggedInContext(Guid clientId)
        {
            if (!_products.ContainsKey(clientId))
            {
                // An unknown client yields a null container id and product id 0.
                return (default, default);
            }

            return (_products[clientId].HaspId, _products[clientId].ProductId);
        }

        public System.Collections.Generic.IReadOnlyDictionary<int, bool> GetDetailedLoginState(Guid clientId, System.Collections.Generic.IEnumerable<LicenseFeature> features)
        {
            if (!_products.ContainsKey(clientId))
            {
                return new System.Collections.Generic.Dictionary<int, bool>();
            }

            return _products[clientId].GetDetailedLoginState(features);
        }

        public IEnumerable<string> GetAllLoggedInHaspIds()
        {
            // The query is deferred, so it reads the dictionary when it is enumerated, not when
            // this method returns.
            return _products.Values
                .Where(p => p.GetLoginState() != LoginState.NotLoggedIn)
                .Select(p => p.HaspId);
        }

        public void Dispose()
        {
            // This stops only the timer. Records stay in the dictionary and no logout is
            // performed.
            _keepAliveTimer.Dispose();
        }
    }
}
