#region

using System;
using System.Windows.Input;

#endregion

/// <summary>Command that relays its work to delegates.</summary>
public sealed class RelayCommand : ICommand
{
    /// <summary>Action to execute.</summary>
    private readonly Action<object> execute;

    /// <summary>Function to determine if we can execute the method.</summary>
    private readonly Func<object, bool> canExecute;

    /// <summary>Initializes an object.</summary>
    public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
    {
        // A null execute is accepted here and only fails when Execute is called.
        this.execute = execute;
        // With no predicate given, the command is always executable.
        this.canExecute = canExecute ?? (_ => true);
    }

    /// <summary>Occurs when CanExecute has changed.</summary>
    public event EventHandler CanExecuteChanged
    {
        add { CommandManager.RequerySuggested += value; }
        remove { CommandManager.RequerySuggested -= value; }
    }

    /// <summary>Determines whether this instance can execute.</summary>
    public bool CanExecute(object parameter)
    {
        // The null check can never be true, because the constructor always stores a delegate.
        return this.canExecute == null || this.canExecute.Invoke(parameter);
    }

    /// <summary>Executes the command with the specified parameter.</summary>
    public void Execute(object parameter)
    {
        // Runs without consulting CanExecute; callers that need the check must make it themselves.
        this.execute.Invoke(parameter);
    }
}
