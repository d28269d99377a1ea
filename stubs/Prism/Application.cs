// Stand-in for Prism.DryIoc.Forms: the application base, its container (DryIoc is not served here),
// the view-model locator and the xmlns http://prismlibrary.com.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Services.Dialogs")]

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        private readonly Container _container = new Container();

        public new static PrismApplicationBase Current => (PrismApplicationBase)Application.Current;

        public IContainerProvider Container => _container;

        protected INavigationService NavigationService { get; }

        protected PrismApplicationBase(IPlatformInitializer initializer = null)
        {
            _container.Application = this;
            _container.RegisterInstance<IPageDialogService>(new PageDialogService(this));
            _container.RegisterInstance<IDialogService>(new DialogService(this, _container));
            ViewModelLocator.Resolve = view => _container.CreateViewModel(view);
            NavigationService = new PageNavigationService(this, _container, null);
            initializer?.RegisterTypes(_container);
            RegisterTypes(_container);
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer)
        {
        }
    }
}

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        internal static Func<BindableObject, object> Resolve;

        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
            propertyChanged: (view, oldValue, newValue) =>
            {
                if ((bool?)newValue == true && Resolve?.Invoke(view) is object viewModel)
                    view.BindingContext = viewModel;
            });

        public static bool? GetAutowireViewModel(BindableObject view) => (bool?)view.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject view, bool? value) => view.SetValue(AutowireViewModelProperty, value);
    }
}

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
        T Resolve<T>();
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance<TInterface>(TInterface instance);
        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;
        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
        void RegisterForNavigation<TView>(string name = null) where TView : Page;
        void RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page;
        void RegisterDialog<TView, TViewModel>(string name = null) where TView : View;
    }

    /// <summary>
    /// Builds types through their widest constructor whose parameters are all registered (or
    /// optional); a view model gets the navigation service of its own page.
    /// </summary>
    internal class Container : IContainerProvider, IContainerRegistry
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
        internal readonly Dictionary<string, (Type View, Type ViewModel)> Pages = new Dictionary<string, (Type, Type)>();
        internal readonly Dictionary<string, (Type View, Type ViewModel)> Dialogs = new Dictionary<string, (Type, Type)>();
        internal PrismApplicationBase Application;

        public IContainerRegistry RegisterInstance<TInterface>(TInterface instance)
        {
            _factories[typeof(TInterface)] = () => instance;
            return this;
        }

        public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom
        {
            _factories[typeof(TFrom)] = () => Resolve(typeof(TTo), null);
            return this;
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            var instance = new Lazy<object>(() => Resolve(typeof(TTo), null));
            _factories[typeof(TFrom)] = () => instance.Value;
            return this;
        }

        public void RegisterForNavigation<TView>(string name = null) where TView : Page
            => Pages[name ?? typeof(TView).Name] = (typeof(TView), null);

        public void RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page
            => Pages[name ?? typeof(TView).Name] = (typeof(TView), typeof(TViewModel));

        public void RegisterDialog<TView, TViewModel>(string name = null) where TView : View
            => Dialogs[name ?? typeof(TView).Name] = (typeof(TView), typeof(TViewModel));

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type) => Resolve(type, null);

        internal object Resolve(Type type, INavigationService navigationService)
        {
            if (type == typeof(INavigationService))
                return navigationService ?? new PageNavigationService(Application, this, null);
            if (_factories.TryGetValue(type, out var factory))
                return factory();
            if (type.IsInterface || type.IsAbstract)
                throw new InvalidOperationException($"Nothing is registered for {type}.");
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length)
                .First(c => c.GetParameters().All(p => p.HasDefaultValue || p.ParameterType == typeof(INavigationService) || _factories.ContainsKey(p.ParameterType)));
            return constructor.Invoke(constructor.GetParameters()
                .Select(p => p.HasDefaultValue && !_factories.ContainsKey(p.ParameterType) ? p.DefaultValue : Resolve(p.ParameterType, navigationService))
                .ToArray());
        }

        /// <summary>
        /// The view model registered for a view (a dialog or a page) that asks to be autowired.
        /// </summary>
        internal object CreateViewModel(BindableObject view)
        {
            // Only registrations are searched, so a view with no registered view model gets none;
            // Prism falls back to its naming convention to find one.
            var registration = Dialogs.Values.Concat(Pages.Values).FirstOrDefault(r => r.View == view.GetType());
            return registration.ViewModel == null ? null : Resolve(registration.ViewModel, null);
        }

        /// <summary>
        /// Creates the page registered under the name, with its view model bound and its own
        /// navigation service.
        /// </summary>
        internal Page CreatePage(string name)
        {
            if (!Pages.TryGetValue(name, out var registration))
                throw new InvalidOperationException($"No page is registered for navigation as {name}.");
            var page = (Page)Resolve(registration.View, null);
            if (registration.ViewModel != null)
            {
                var navigationService = new PageNavigationService(Application, this, page);
                page.BindingContext = Resolve(registration.ViewModel, navigationService);
                page.Appearing += (s, e) => (page.BindingContext as AppModel.IPageLifecycleAware)?.OnAppearing();
                page.Disappearing += (s, e) => (page.BindingContext as AppModel.IPageLifecycleAware)?.OnDisappearing();
            }
            return page;
        }
    }
}
