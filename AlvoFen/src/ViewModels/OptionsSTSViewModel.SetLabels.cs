/*
 * Rebuilds three option lists (cleaning, splitter body metal, splitter stuffing) from text looked
 * up by key in MainViewModel.dict. It then sets each selected value to the entry at its stored
 * index.
 */
using System.Collections.Generic;

namespace AlvoFen.ViewModels
{
    public partial class OptionsSTSViewModel
    {
        private void SetLabels()
        {
            CleaningOption = new List<string>
            {
                MainViewModel.dict["WithoutCleaning"].ToString(),
                MainViewModel.dict["WithCleaning"].ToString()
            };
            // The index must be 0 or 1, or the list indexer throws; index 1 gives the
            // "WithCleaning" text.
            SelectedCleaningOption = CleaningOption[SelectedCleaningOptionIndex];

            SplitterMetal = new List<string>
            {
                MainViewModel.dict["ZinkBody"].ToString(),
                MainViewModel.dict["PaintedBody"].ToString(),
                MainViewModel.dict["StainlessBody304"].ToString(),
                MainViewModel.dict["StainlessBody316"].ToString()
            };
            // Valid indexes here run from 0 to 3.
            SelectedSplitterMetal = SplitterMetal[SelectedSplitterMetalIndex];

            SplitterStuffing = new List<string>
            {
                MainViewModel.dict["RockWool"].ToString(),
                MainViewModel.dict["Dacron"].ToString()
            };
            SelectedSplitterStuffing = SplitterStuffing[SelectedSplitterStuffingIndex];
        }
    }
}
