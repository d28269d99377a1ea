// Stand-in for Prism's page navigation service (Prism.Forms is not served here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Xamarin.Forms;

namespace Prism.Navigation
{
    internal class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// Navigates from the page it belongs to (or from the application when it has none):
    /// "/A/B" replaces the main page, "A/B" from the application or from a master-detail page
    /// builds new pages (main page or detail), "A" from a page pushes onto its navigation stack.
    /// </summary>
    internal class PageNavigationService : INavigationService
    {
        private readonly PrismApplicationBase _application;
        private readonly Container _container;
        private readonly Page _page;

        public PageNavigationService(PrismApplicationBase application, Container container, Page page)
        {
            _application = application;
            _container = container;
            _page = page;
        }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
            => Run(async () =>
            {
                var navigationParameters = new NavigationParameters(parameters, NavigationMode.New);
                // Segments are treated as bare page names, so a query such as ?id=1, which Prism
                // parses into parameters, stays part of the name here.
                var segments = name.Trim('/').Split('/');
                var created = new List<Page>();
                var previous = CurrentPage(_application.MainPage);
                if (name.StartsWith("/") || _page == null)
                {
                    var old = _application.MainPage;
                    _application.MainPage = await Build(segments, 0, created, navigationParameters);
                    Destroy(old);
                }
                else if (_page is MasterDetailPage masterDetail)
                {
                    var old = masterDetail.Detail;
                    masterDetail.Detail = await Build(segments, 0, created, navigationParameters);
                    Destroy(old);
                }
                else
                {
                    previous = _page;
                    foreach (var segment in segments)
                    {
                        var page = Create(segment, created, navigationParameters);
                        // This stub always uses PushAsync, whereas Prism pushes modally when the
                        // page is not inside a navigation page.
                        await _page.Navigation.PushAsync(page);
                    }
                }
                (previous?.BindingContext as INavigatedAware)?.OnNavigatedFrom(navigationParameters);
                foreach (var page in created)
                    (page.BindingContext as INavigatedAware)?.OnNavigatedTo(navigationParameters);
            });

        /// <summary>
        /// Only the navigation stack is popped here; Prism also closes a modal page this way.
        /// </summary>
        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null)
            => GoBack(parameters, async navigation => new[] { await navigation.PopAsync() });

        public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null)
            => GoBack(parameters, async navigation =>
            {
                var removed = navigation.NavigationStack.Skip(1).ToList();
                await navigation.PopToRootAsync();
                return removed;
            });

        private Task<INavigationResult> GoBack(INavigationParameters parameters, Func<INavigation, Task<IEnumerable<Page>>> pop)
            => Run(async () =>
            {
                var navigationParameters = new NavigationParameters(parameters, NavigationMode.Back);
                var navigation = _page.Navigation;
                if (navigation.NavigationStack.Count < 2)
                    throw new InvalidOperationException("There is no page to go back to.");
                var stack = navigation.NavigationStack.ToList();
                var removed = (await pop(navigation)).ToList();
                foreach (var page in removed)
                {
                    (page.BindingContext as INavigatedAware)?.OnNavigatedFrom(navigationParameters);
                    Destroy(page);
                }
                (stack.Except(removed).Last().BindingContext as INavigatedAware)?.OnNavigatedTo(navigationParameters);
            });

        private static async Task<INavigationResult> Run(Func<Task> navigation)
        {
            try
            {
                await navigation();
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Navigation failed: {e}");
                return new NavigationResult { Exception = e };
            }
        }

        private Page Create(string segment, List<Page> created, INavigationParameters parameters)
        {
            var page = _container.CreatePage(segment);
            (page.BindingContext as IInitialize)?.Initialize(parameters);
            created.Add(page);
            return page;
        }

        /// <summary>
        /// A master-detail page takes the rest as its detail; a navigation page holds the rest as its stack.
        /// </summary>
        private async Task<Page> Build(string[] segments, int index, List<Page> created, INavigationParameters parameters)
        {
            var page = Create(segments[index], created, parameters);
            if (index + 1 < segments.Length)
            {
                if (page is MasterDetailPage masterDetail)
                    masterDetail.Detail = await Build(segments, index + 1, created, parameters);
                else if (page is NavigationPage navigationPage)
                    foreach (var segment in segments.Skip(index + 1))
                        await navigationPage.PushAsync(Create(segment, created, parameters));
            }
            return page;
        }

        internal static Page CurrentPage(Page page)
        {
            switch (page)
            {
                case MasterDetailPage masterDetail: return CurrentPage(masterDetail.Detail);
                case NavigationPage navigationPage: return CurrentPage(navigationPage.CurrentPage);
                default: return page;
            }
        }

        private static void Destroy(Page page)
        {
            switch (page)
            {
                case MasterDetailPage masterDetail: Destroy(masterDetail.Detail); break;
                case NavigationPage navigationPage:
                    foreach (var child in navigationPage.Navigation.NavigationStack.Reverse())
                        Destroy(child);
                    break;
            }
            (page?.BindingContext as IDestructible)?.Destroy();
        }
    }
}
