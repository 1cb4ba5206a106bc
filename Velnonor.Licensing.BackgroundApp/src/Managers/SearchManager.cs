/*
 * Keeps a flat, name-sorted search index of licenses and their products, mirrored from the change
 * stream of the real-time cache's licenses, and answers prefix-then-substring queries against it.
 * Each license yields one Container entry plus one Product entry per product. Each entry carries
 * an action that sends a navigation to the licenses page, then a bordered, scrolled highlight of
 * the matching element. An update removes the entries built from the previous model and adds those
 * built from the current one. Disposing ends the cache subscription.
 */
using DynamicData;
using DynamicData.Binding;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Interfaces;
using VELNONOR.Rx.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;

namespace Velnonor.Licensing.BackgroundApp.Managers
{
    internal sealed class SearchManager : ISearchManager, IDisposable
    {
        /// <summary>
        /// Caps the results of Search. It is also the threshold below which substring matches are
        /// appended to prefix matches.
        /// </summary>
        private const int _maxResults = 5;
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        private LicensingAppToServerAPI.LicensingAppToServerAPIClient _client;
        private readonly IMediator _mediator;
        private IRealTimeCache _cache;

        public IObservableCollection<SearchIndexElement> AllLicenses { get; set; }

        private SourceList<SearchIndexElement> _Licenses = new SourceList<SearchIndexElement>();

        private object _indexLock = new object();

        public SearchManager(IRealTimeCache cache, IAppToServerFactory appToServerFactory, IMediator mediator)
        {
            _client = appToServerFactory.CreateClient();
            _mediator = mediator;
            _cache = cache;
            AllLicenses = new ObservableCollectionExtended<SearchIndexElement>();

            // DynamicData's Connect first replays the cache's current contents as Add changes, so
            // existing licenses are indexed at construction.
            ConnectToRealTimeCache();
        }

        public void ConnectToRealTimeCache( )
        {
           _cache.Licenses.Connect().Subscribe(changes =>
            {
                if(changes.Adds > 0)
                {
                    // Within one change set, all adds are handled first, then removes, then
                    // updates, whatever the order of the changes inside the set.
                    foreach(var c in changes.Where(ch => ch.Reason == ChangeReason.Add).ToList())
                    {
                        AddNewItem(c.Current);
                    }
                }

                if (changes.Removes > 0)
                {
                    foreach (var c in changes.Where(ch => ch.Reason == ChangeReason.Remove).ToList())
                    {
                        RemoveItem(c.Current);
                    }
                }

                if (changes.Updates > 0)
                {
                    foreach (var c in changes.Where(ch => ch.Reason == ChangeReason.Update).ToList())
                    {
                        // When no previous model is present, the current model's entries are added
                        // without removing anything.
                        if(c.Previous.HasValue)
                        {
                            RemoveItem(c.Previous.Value);
                        }                        
                        AddNewItem(c.Current);
                    }
                }

            }).AddToDisposables(_disposables);
        }

        private void AddNewItem(LicenseModel model)
        {
            var indexElements = TransformToSearchIndexElement(model);
            // The element added is the whole sequence of entries for the model; removal matches
            // entries by name and index type, since SearchIndexElement has no equality of its own.
            AllLicenses.AddRange(indexElements);
            // The collection is re-sorted after every model. For example, a change set with three
            // adds sorts it three times.
            ApplySort();
        }

        private void RemoveItem(LicenseModel model)
        {
            foreach (var element in TransformToSearchIndexElement(model))
            {
                // Only the first entry with equal Name and IndexType is removed for each generated
                // entry. If two licenses each list a product named alike, removing one license
                // takes out just one of the two Product entries.
                var indexed = AllLicenses.FirstOrDefault(e => e.Name == element.Name && e.IndexType == element.IndexType);
                if (indexed != null)
                    AllLicenses.Remove(indexed);
            }
            ApplySort();
        }

        private void ApplySort()
        {
            // OrderBy is stable, so entries with equal names, such as a license and a product
            // named alike, keep their relative order. Load then replaces the collection's contents
            // with the sorted list.
            var sorted = AllLicenses.OrderBy(l => l.Name).ToList();
            AllLicenses.Load(sorted);
        }

        private IEnumerable<SearchIndexElement> TransformToSearchIndexElement(LicenseModel model)
        {
            // The license entry comes first, followed by one entry per product in the order of
            // model.Products. A license with two products yields three entries.
            List<SearchIndexElement> returnList = new List<SearchIndexElement>()
            {
                TransformLicenseToSearchIndexElement(model)
            };

            returnList.AddRange(model.Products.Select(prod => TransformProductToSearchIndexElement(prod)));
            return returnList;
        }

        private SearchIndexElement TransformLicenseToSearchIndexElement(LicenseModel model)
        {
            return new SearchIndexElement
            {
                Name = model.Id,
                IndexType = IndexType.Container,
                Action = () =>
                {
                    _mediator.Send(new NavigationRequest
                    {
                        Page = AppPage.Licenses
                    });

                    // The license is highlighted by its Id, the same value used as its entry Name.
                    _mediator.Send(new HighlightRequest
                    {
                        ElementToHighlight = model.Id,
                        HighlightMethod = HighlightMethod.Border,
                        ScrollToElement = true
                    });
                }
            };
        }

        private SearchIndexElement TransformProductToSearchIndexElement(LicenseProductModel model)
        {
            return new SearchIndexElement
            {
                Name = model.Name,
                IndexType = IndexType.Product,
                Action = () =>
                {
                    _mediator.Send(new NavigationRequest
                    {
                        Page = AppPage.Licenses
                    });

                    // Products are highlighted by Name, so products sharing a name in different
                    // licenses send identical highlight requests.
                    _mediator.Send(new HighlightRequest
                    {
                        ElementToHighlight = model.Name,
                        HighlightMethod = HighlightMethod.Border,
                        ScrollToElement = true
                    });
                }
            };
        }

        public IEnumerable<SearchIndexElement> Search(string term)
        {
            lock (_indexLock)
            {
                // An empty term matches every name by prefix, so the first five entries by name
                // are returned. A null term makes StartsWith throw.
                IEnumerable<SearchIndexElement> searchResults = AllLicenses.Where(x => x.Name.StartsWith(term, StringComparison.InvariantCultureIgnoreCase));
                if (searchResults.Count() < _maxResults)
                {
                    // Example: with term "pro" and entries "Pro X", "Pro Y" and "Addon pro", two
                    // prefix hits are fewer than five. The substring pass is therefore added, and
                    // Union drops the repeats of "Pro X" and "Pro Y" because they also contain the
                    // term. The result is three entries, with prefix matches first.
                    searchResults = searchResults.Union(AllLicenses.Where(x => x.Name.Contains(term, StringComparison.InvariantCultureIgnoreCase)));
                }
                return searchResults.Take(_maxResults);
            }
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

    }
}
