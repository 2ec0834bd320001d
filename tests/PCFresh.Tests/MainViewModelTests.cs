/*
 * Checks that MainViewModel maps every value of the older View enum to the PcfView of the same
 * name, except Manual, which goes to Help. Each call must raise ViewChanged exactly once and pass
 * the parameter through.
 */
using System;
using System.Collections.Generic;
using PCFresh.Model.Enums;
using PCFresh.ViewModel.ViewModels;
using Xunit;
using OlderView = PCFresh.ViewModel.ViewModels.View;

namespace PCFresh.Tests
{
    public class MainViewModelTests
    {
        [Fact]
        public void EveryOlderViewValueNavigatesToThePcfViewOfTheSameName()
        {
            var viewModel = new MainViewModel();
            Assert.Equal(PcfView.Dashboard, viewModel.CurrentView);
            var shown = new List<(PcfView, object)>();
            viewModel.ViewChanged += (view, fullscreen, parameter) => shown.Add((view, parameter));

            foreach (OlderView view in Enum.GetValues(typeof(OlderView)))
            {
                shown.Clear();
                viewModel.InvokeViewChanged(view, false, "p");

                // Enum.Parse throws if no PcfView has that name, so an unmapped value fails here.
                var expected = view == OlderView.Manual ? PcfView.Help : (PcfView)Enum.Parse(typeof(PcfView), view.ToString());
                Assert.Equal(new[] { (expected, (object)"p") }, shown);
                Assert.Equal(expected, viewModel.CurrentView);
            }
        }
    }
}
