/*
 * Four ICommand implementations that wrap delegates: one with no argument, one taking the command
 * parameter cast to T, one bound to a fixed view model, and one passing both the view model and
 * the cast parameter. A missing canExecute means the command is always enabled. CanExecuteChanged
 * is routed to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own input and
 * focus triggers, not on any call from these classes. Execute does not check CanExecute itself.
 */
using System;
using System.Windows.Input;

namespace DalsaVio.VelraBex.WpfUI.Infrastructure
{
    public class RelayCommand : ICommand
    {
        readonly Action execute;
        readonly Func<Boolean> canExecute;

        public RelayCommand(Action execute) : this(execute, null)
        {
        }

        /// <summary>
        /// canExecute may be null, while a null execute throws at once rather than on first use.
        /// </summary>
        public RelayCommand(Action execute, Func<Boolean> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// The parameter is ignored. With no predicate the result is always true.
        /// </summary>
        public Boolean CanExecute(Object parameter)
        {
            return this.canExecute == null || this.canExecute.Invoke();
        }

        /// <summary>
        /// Handlers are attached to CommandManager's static event rather than to this instance, so
        /// nothing here can raise it directly.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(Object parameter)
        {
            this.execute.Invoke();
        }
    }

    /// <summary>
    /// A command who executes lambda with a argument
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class RelayCommandArg<T> : ICommand
    {
        readonly Action<T> execute;
        readonly Func<T, Boolean> canExecute;

        public RelayCommandArg(Action<T> execute) : this(execute, null)
        {
        }

        public RelayCommandArg(Action<T> execute, Func<T, Boolean> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public Boolean CanExecute(Object parameter)
        {
            // The parameter is cast to T, so a parameter of another type throws
            // InvalidCastException. A null parameter works only when T is a reference or nullable
            // type.
            return this.canExecute == null || this.canExecute.Invoke((T)parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(Object parameter)
        {
            // Uses the same cast as CanExecute, so both receive the same typed value for one
            // parameter.
            this.execute.Invoke((T)parameter);
        }
    }


    /// <summary>
    /// A command who executes lambda with a view model as argument
    /// </summary>
    /// <typeparam name="TViewModel"></typeparam>
    public class RelayCommandVm<TViewModel> : ICommand
    {
        /// <summary>
        /// The view model is captured at construction. Every call passes this instance and ignores
        /// the command parameter.
        /// </summary>
        readonly TViewModel viewModel;
        readonly Action<TViewModel> execute;
        readonly Func<TViewModel, Boolean> canExecute;

        public RelayCommandVm(TViewModel viewModel, Action<TViewModel> execute) : this(viewModel, execute, null)
        {
        }

        public RelayCommandVm(TViewModel viewModel, Action<TViewModel> execute, Func<TViewModel, Boolean> canExecute)
        {
            // The view model is checked for null here because both delegates receive it on every
            // call.
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            this.viewModel = viewModel;
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public Boolean CanExecute(Object parameter)
        {
            return this.canExecute == null || this.canExecute.Invoke(this.viewModel);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(Object parameter)
        {
            this.execute.Invoke(this.viewModel);
        }
    }

    /// <summary>
    /// A command who executes lambda as argument with 2 arguments: view model and second arg.
    /// </summary>
    /// <typeparam name="TViewModel"></typeparam>
    public class RelayCommandVmArg<TViewModel, TArgument> : ICommand
    {
        readonly TViewModel viewModel;
        readonly Action<TViewModel, TArgument> execute;
        readonly Func<TViewModel, TArgument, Boolean> canExecute;

        public RelayCommandVmArg(TViewModel viewModel, Action<TViewModel, TArgument> execute) : this(viewModel, execute, null)
        {
        }

        public RelayCommandVmArg(TViewModel viewModel, Action<TViewModel, TArgument> execute, Func<TViewModel, TArgument, Boolean> canExecute)
        {
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            this.viewModel = viewModel;
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public Boolean CanExecute(Object parameter)
        {
            // The view model comes from construction and the parameter is cast to TArgument. For
            // RelayCommandVmArg<Vm, String>, a CommandParameter of "x" calls canExecute(viewModel,
            // "x").
            return this.canExecute == null || this.canExecute.Invoke(this.viewModel, (TArgument)parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(Object parameter)
        {
            this.execute.Invoke(this.viewModel, (TArgument)parameter);
        }
    }
}
