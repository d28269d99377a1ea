// Stand-in for Prism's MVVM and command types (Prism.Core is not served here).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        private Func<bool> _observedCanExecute;

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        protected bool CanExecuteObserved() => _observedCanExecute?.Invoke() ?? true;

        /// <summary>
        /// The command can execute while the property named by the expression is true, and
        /// raises CanExecuteChanged when that property changes.
        /// </summary>
        protected void Observe(Expression<Func<bool>> canExecuteExpression)
        {
            _observedCanExecute = canExecuteExpression.Compile();
            // Only the last member's owner, as found at this call, is watched; Prism's observer
            // follows every object along a chain such as Model.IsReady.
            if (canExecuteExpression.Body is MemberExpression member && member.Expression != null
                && Expression.Lambda(member.Expression).Compile().DynamicInvoke() is INotifyPropertyChanged owner)
            {
                owner.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == member.Member.Name)
                        RaiseCanExecuteChanged();
                };
            }
        }

        bool ICommand.CanExecute(object parameter) => CanExecuteParameter(parameter);
        void ICommand.Execute(object parameter) => ExecuteParameter(parameter);
        protected abstract bool CanExecuteParameter(object parameter);
        protected abstract void ExecuteParameter(object parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        /// <summary>
        /// No null check here; Prism throws ArgumentNullException when given a null execute
        /// delegate.
        /// </summary>
        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public void Execute() => _execute();

        /// <summary>
        /// Here the constructor's predicate and an observed property must both hold; in Prism,
        /// ObservesCanExecute replaces the constructor's predicate.
        /// </summary>
        public bool CanExecute() => (_canExecute?.Invoke() ?? true) && CanExecuteObserved();

        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            Observe(canExecuteExpression);
            return this;
        }

        protected override bool CanExecuteParameter(object parameter) => CanExecute();
        protected override void ExecuteParameter(object parameter) => Execute();
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public void Execute(T parameter) => _execute(parameter);

        public bool CanExecute(T parameter) => (_canExecute?.Invoke(parameter) ?? true) && CanExecuteObserved();

        public DelegateCommand<T> ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            Observe(canExecuteExpression);
            return this;
        }

        /// <summary>
        /// A parameter that is not a T reaches the delegates as default here, whereas Prism casts
        /// it and throws on a mismatch.
        /// </summary>
        protected override bool CanExecuteParameter(object parameter) => CanExecute(parameter is T t ? t : default);
        protected override void ExecuteParameter(object parameter) => Execute(parameter is T t ? t : default);
    }
}
