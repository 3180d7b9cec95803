/*
 * Defines the XML shape of a trace session's settings and small WPF view-model helpers.
 * SessionProperties groups the category switches in SesProperties with system and network option
 * objects, a start mode and an elevation switch, and is the object written to and read from disk
 * by the trace properties code. NotifyPropertyBase raises PropertyChanged from setters, and the
 * two relay commands bind a fixed view model to delegates whose enabled state WPF re-queries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Lanberia.Infrastructure;

namespace Lanberia
{
  /// <summary>
  /// One bool per trace category; XmlSerializer writes each public property as an element, and an
  /// element missing from a file leaves its property false.
  /// </summary>
  public class SesProperties
  {
    public bool TraceNetwork { get; set; }
    public bool TraceSystem { get; set; }
    public bool TraceEncryption { get; set; }
    public bool TraceDevice { get; set; }
    public bool SesLogs { get; set; }
  }

  public class SessionProperties
  {
    /// <summary>
    /// XmlSerializer stores the member name, so renaming a member makes files saved under the old
    /// name fail to load.
    /// </summary>
    public enum SessionStartEnum
    {
      Now,
      Boot,
      BootAndNow
    }

    public SesProperties SesProp { get; set; }
    public Common.SystemProperties SystemProp { get; set; }
    public Common.NetworkProperties NetworkProp { get; set; }
    public SessionStartEnum SessionStart { get; set; }
    public bool RunAsAdmin { get; set; }
  }
}

namespace Lanberia.Infrastructure
{
  // NotifyPropertyBase class that allow objects to easily implement INotifyPropertyChanged
  public abstract class NotifyPropertyBase : INotifyPropertyChanged
  {
    #region INotifyPropertyChanged Member

    // INotifyPropertyChanged implementation
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    // Notify property changed helper function
    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    // Set Field with property changed helper function
    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
      // Equality uses the type's default comparer. For example, setting an already true bool field
      // to true returns false and raises no event. propertyName is supplied by the compiler as the
      // calling property's name.
      if (EqualityComparer<T>.Default.Equals(field, value)) return false;
      field = value;
      OnPropertyChanged(propertyName);
      return true;
    }
  }

  /// <summary>
  /// Both delegates receive the view model given at construction; the binding's command parameter
  /// is ignored by Execute and CanExecute.
  /// </summary>
  public class RelayCommandVm<TViewModel> : ICommand
  {
    private readonly TViewModel viewModel;
    private readonly Action<TViewModel> execute;
    private readonly Func<TViewModel, bool> canExecute;

    public RelayCommandVm(TViewModel viewModel, Action<TViewModel> execute) : this(viewModel, execute, null)
    {
    }

    public RelayCommandVm(TViewModel viewModel, Action<TViewModel> execute, Func<TViewModel, bool> canExecute)
    {
      if (viewModel == null)
      {
        throw new ArgumentNullException("viewModel");
      }
      if (execute == null)
      {
        throw new ArgumentNullException("execute");
      }
      this.viewModel = viewModel;
      this.execute = execute;
      this.canExecute = canExecute;
    }

    public bool CanExecute(object parameter)
    {
      // With no predicate the command is always enabled.
      return canExecute == null || canExecute(viewModel);
    }

    /// <summary>
    /// Handlers are attached to the global CommandManager.RequerySuggested event rather than stored
    /// here, so CanExecute is rechecked whenever WPF requeries commands.
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
      add
      {
        CommandManager.RequerySuggested += value;
      }
      remove
      {
        CommandManager.RequerySuggested -= value;
      }
    }

    public void Execute(object parameter)
    {
      execute(viewModel);
    }
  }

  public class RelayCommandVmArg<TViewModel, TArgument> : ICommand
  {
    private readonly TViewModel viewModel;
    private readonly Action<TViewModel, TArgument> execute;
    private readonly Func<TViewModel, TArgument, bool> canExecute;

    public RelayCommandVmArg(TViewModel viewModel, Action<TViewModel, TArgument> execute) : this(viewModel, execute, null)
    {
    }

    public RelayCommandVmArg(TViewModel viewModel, Action<TViewModel, TArgument> execute, Func<TViewModel, TArgument, bool> canExecute)
    {
      if (viewModel == null)
      {
        throw new ArgumentNullException("viewModel");
      }
      if (execute == null)
      {
        throw new ArgumentNullException("execute");
      }
      this.viewModel = viewModel;
      this.execute = execute;
      this.canExecute = canExecute;
    }

    public bool CanExecute(object parameter)
    {
      // The parameter is cast to TArgument, so a parameter of another type throws
      // InvalidCastException, and a null parameter throws when TArgument is a value type; Execute
      // casts the same way.
      return canExecute == null || canExecute(viewModel, (TArgument)parameter);
    }

    public event EventHandler CanExecuteChanged
    {
      add
      {
        CommandManager.RequerySuggested += value;
      }
      remove
      {
        CommandManager.RequerySuggested -= value;
      }
    }

    public void Execute(object parameter)
    {
      execute(viewModel, (TArgument)parameter);
    }
  }
}
