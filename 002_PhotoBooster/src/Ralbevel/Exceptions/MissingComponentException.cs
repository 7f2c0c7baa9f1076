using System;

namespace Ralbevel.Exceptions
{
  /// <summary>
  /// what the user is offered when a component is missing
  /// </summary>
  public enum ActionType
  {
    OfferRepairAndOrUpdateFromBugreport
  }

  /// <summary>
  /// A file or part that the program needs is not installed.
  /// </summary>
  public class MissingComponentException : Exception
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public MissingComponentException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Constructor with the action to offer
    /// </summary>
    public MissingComponentException(string message, ActionType action)
      : base(message)
    {
    }
  }
}
