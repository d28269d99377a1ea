// Stand-in for Prism's navigation and dialog parameters, navigation contracts and lifecycle interfaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    /// <summary>
    /// Prism also defines Forward and Refresh; this stub has only these two.
    /// </summary>
    public enum NavigationMode
    {
        Back,
        New
    }

    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
        NavigationMode GetNavigationMode();
    }

    public class NavigationParameters : INavigationParameters, Services.Dialogs.IDialogParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();
        internal NavigationMode Mode { get; set; } = NavigationMode.New;

        public NavigationParameters()
        {
        }

        internal NavigationParameters(IEnumerable<KeyValuePair<string, object>> entries, NavigationMode mode)
        {
            if (entries != null)
                _entries.AddRange(entries);
            Mode = mode;
        }

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Exists(e => e.Key == key);

        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default;

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries)
            {
                // Only values already of type T match; Prism's parameters also convert a stored
                // value, such as the string "5" read as an int.
                if (entry.Key == key && entry.Value is T typed)
                {
                    value = typed;
                    return true;
                }
            }
            value = default;
            return false;
        }

        public NavigationMode GetNavigationMode() => Mode;

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null);
        Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null);
    }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }

    public interface IDestructible
    {
        void Destroy();
    }
}

namespace Prism.AppModel
{
    public interface IPageLifecycleAware
    {
        void OnAppearing();
        void OnDisappearing();
    }
}

namespace Prism.Services.Dialogs
{
    public interface IDialogParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public class DialogParameters : Navigation.NavigationParameters
    {
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
    }

    public interface IDialogAware
    {
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
        event Action<IDialogParameters> RequestClose;
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }
}
