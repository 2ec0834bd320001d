/*
 * Contract for a tile exposing a count and a recommendation-accepting command.
 */
using System.Windows.Input;

namespace PCFresh.ViewModel.ViewModels;

public interface ILiveTile
{
    int Count { get; }
    ICommand AcceptRecommendationsCommand { get; }
}
