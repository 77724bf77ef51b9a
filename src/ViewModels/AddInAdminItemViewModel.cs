/*
 * One row of the add-in tree. A leaf stores its own load choice, while a parent derives its choice
 * from its children and pushes any new choice down to every child. The constructor gives each
 * child a reference back to its parent, so a change on a leaf makes the parent announce its
 * derived value again.
 */
using System.Collections.Generic;
using System.Linq;
using AddInManagerDB.ViewModels;
using AdminManagerDB.Models;

namespace AdminManagerDB.ViewModel
{
    public class AddInAdminItemViewModel : ViewModelBase
    {
        private List<AddInAdminItemViewModel> children;
        private bool isExpanded;
        private LoadStatus loadOption = LoadStatus.UserDefined;
        private AddInAdminItemViewModel parent;

        public AddInAdminItemViewModel(string addInName, string vendorName, string addInId, List<AddInAdminItemViewModel> children)
        {
            AddInName = addInName;
            VendorName = vendorName;
            AddInId = addInId;
            Children = children;
            children.ForEach(child => child.parent = this);
        }

        public string AddInName { get; }

        public string VendorName { get; }

        public string AddInId { get; }

        public List<AddInAdminItemViewModel> Children
        {
            get => children;
            set
            {
                children = value;
                OnPropertyChanged();
            }
        }

        public bool HasChildren => Children.Count > 0;

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value;
                OnPropertyChanged();
            }
        }

        public LoadStatus? LoadOption
        {
            get
            {
                if (!HasChildren) return loadOption;
                var first = Children[0].LoadOption;
                // Null means mixed. For example, children set to Load and DoNotLoad give null,
                // while two children set to Load give Load.
                return Children.All(child => child.LoadOption == first) ? first : null;
            }
            set
            {
                // Assigning null, the mixed state, does nothing.
                if (value is not LoadStatus status) return;
                if (HasChildren)
                {
                    // A parent stores nothing itself; each child's setter raises the parent's
                    // notification.
                    Children.ForEach(child => child.LoadOption = status);
                    return;
                }
                loadOption = status;
                OnPropertyChanged();
                parent?.OnPropertyChanged(nameof(LoadOption));
            }
        }
    }
}
