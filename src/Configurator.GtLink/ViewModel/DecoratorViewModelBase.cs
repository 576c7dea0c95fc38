/*
 * Base view model for property decorators; it holds an optional configuration proxy and a fixed
 * table from extender numbers to sensor address groups, and its Update refreshes bindings on the
 * current instance.
 */
using Configurator.CommonViewModel;
using NorbeRex.GtLink.Model;
using System.Collections.Generic;

namespace NorbeRex.GtLink.ViewModel;

/// <summary>
/// Базовый класс для каждого из декораторов свойств
/// </summary>
public class DecoratorViewModelBase : ViewModelBase
{
  /// <summary>
  /// Assigned only by the proxy constructor; the parameterless and display-name constructors leave
  /// it null, so derived code must check for that before use.
  /// </summary>
  protected readonly BaseGtLinkConfigurationProxy _model;
  /// <summary>
  /// Keys 1 to 10 each map to an address array; neighbouring entries can share a boundary value (4
  /// sits under keys 1 and 2, 14 under keys 4 and 5), and key 10 maps to 31 alone.
  /// </summary>
  public Dictionary<int, int []> ExtendersVsAdresSensorMapping =
  new Dictionary<int, int []>
  {
        { 1 , new int [] {1,2,3,4,} },
        { 2 , new int [] {4, 5,6,7,} },
        { 3 , new int [] {7,8,9, 10,} },
        { 4 , new int [] {11,12,13, 14,} },
        { 5, new int [] {14,15,16, 17,} },
        { 6 , new int [] {17,18,19, 20,} },
        { 7 , new int [] {21,22,23, 24,} },
        { 8 , new int [] {24,25,26, 27,} },
        { 9 , new int [] {27,28,29, 30,} },
        { 10 , new int [] {31,} }
  };
  /// <summary>
  /// Конструктор
  /// </summary>
  public DecoratorViewModelBase ()
  {
  }

  protected DecoratorViewModelBase (string displayName) : base (displayName)
  {
  }

  /// <summary>
  /// Конструктор
  /// </summary>
  protected DecoratorViewModelBase (BaseGtLinkConfigurationProxy model) : base (string.Empty)
  {
    _model = model;
  }

  /// <summary>
  /// Passes this instance to the base UpdateBinding, so derived decorators inherit the same refresh
  /// without overriding.
  /// </summary>
  public override void Update ()
  {
    UpdateBinding (this);
  }
}
