/*
 * Backs a search box that debounces typing: each change of SearchText restarts a 200 ms timer, and
 * only when it fires are the results replaced with what the search manager returns for the current
 * text. Choosing a result clears the search and runs that result's action.
 */
using Velnonor.Licensing.UI.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.UI.Culture;
using Velnonor.Licensing.UI.Infrastructure;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class SearchBarViewModel : BaseViewModel
    {
        /// <summary>
        /// DispatcherTimer raises Tick on the UI thread, so results are updated there and the
        /// search itself also runs there.
        /// </summary>
        private readonly DispatcherTimer _searchTimer = new DispatcherTimer();
        private readonly ISearchManager _searchManager;

        private string _searchText = string.Empty;
        private bool _isEnabled = true;

        public DelegateCommand<SearchIndexElement> SearchActionCommand { get; set; }

        public bool ShowResults
        {
            get { return SearchResults.Any(); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (value != _searchText)
                {
                    _searchText = value;
                    OnPropertyChanged("SearchText");
                    _searchTimer.Stop();
                    _searchTimer.Start();
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public ObservableCollection<SearchIndexElement> SearchResults { get; private set; } = new ObservableCollection<SearchIndexElement>();


        public SearchBarViewModel(ISearchManager searchManager)
        {
            _searchTimer.Tick += _searchTimer_Tick;
            _searchTimer.Interval = TimeSpan.FromMilliseconds(200);

            _searchManager = searchManager;
            SearchActionCommand = new DelegateCommand<SearchIndexElement>(ExecuteSearchAction);

            TranslationSource.Instance.PropertyChanged += TranslationChanged;
        }

        private void TranslationChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(_searchText))
            {
                // The setter ignores an equal value, so passing through a space makes both
                // assignments count as changes, raising SearchText notifications after a language
                // change while the box is empty.
                SearchText = " ";
                SearchText = string.Empty;
            }
        }

        private void _searchTimer_Tick(object sender, EventArgs e)
        {
            _searchTimer.Stop();
            // Results are cleared and ShowResults raised on every tick, so whitespace-only text
            // leaves an empty list.
            SearchResults.Clear();
            OnPropertyChanged("ShowResults");

            if (String.IsNullOrWhiteSpace(SearchText) == false)
            {
                // Example: typing three letters less than 200 ms apart restarts the timer each
                // time, so only one search runs, for the full text.
                foreach (var searchResult in _searchManager.Search(SearchText))
                {
                    SearchResults.Add(searchResult);
                }
                OnPropertyChanged("ShowResults");
            }
        }

        private void ExecuteSearchAction(SearchIndexElement element)
        {
            // Clearing first resets the box before the action runs; an element with no action only
            // clears the search.
            ClearSearch();
            element.Action?.Invoke();
        }

        private void ClearSearch()
        {
            SearchResults.Clear();
            SearchText = string.Empty;
        }
    }
}
