/*
 * Holds the settings of a simplify tool for WPF binding: tessellation mode, mesh optimization
 * values, a hole size range with its upper limit, an apply command and an edit flag. Each setter
 * stores the value and raises PropertyChanged with the property's name. Only CanEdit skips the
 * event when the value is unchanged. Setting IsMeshTessellation also sets MeshControlVisibility,
 * the one place where one property drives another.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class SimplifyToolViewModel : INotifyPropertyChanged
    {
        private ICommand applyCommand;
        private bool isMeshTessellation;
        private double meshOptimizationPolygons;
        private bool meshOptimizationPreserveColorBoundaries;
        private double meshOptimizationSmoothing;
        private double meshOptimizationHolePlanarAngleTolerance;
        private bool isNoTessellation;
        private double holeSizeLow;
        private double holeSizeHigh;
        private double holeSizeMaxLimit;
        /// <summary>
        /// Starts as Visibility.Visible, the enum's default value, and follows IsMeshTessellation
        /// only once that setter runs.
        /// </summary>
        private Visibility meshControlVisibility;
        /// <summary>
        /// Editing starts enabled; every other field starts at false, 0 or null.
        /// </summary>
        private bool canEdit = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand ApplyCommand
        {
            get { return applyCommand; }
            set
            {
                applyCommand = value;
                RaisePropertyChanged("ApplyCommand");
            }
        }

        /// <summary>
        /// Independent of IsMeshTessellation: setting one doesn't clear the other, and this class
        /// doesn't keep them exclusive.
        /// </summary>
        public bool IsNoTessellation
        {
            get { return isNoTessellation; }
            set
            {
                isNoTessellation = value;
                RaisePropertyChanged("IsNoTessellation");
            }
        }

        public bool IsMeshTessellation
        {
            get { return isMeshTessellation; }
            set
            {
                isMeshTessellation = value;
                RaisePropertyChanged("IsMeshTessellation");
                // Hidden rather than Collapsed, so the mesh controls keep their layout space when
                // turned off. This is raised after IsMeshTessellation's own event, so listeners
                // see the mode change first.
                MeshControlVisibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public double MeshOptimizationPolygons
        {
            get { return meshOptimizationPolygons; }
            set
            {
                meshOptimizationPolygons = value;
                RaisePropertyChanged("MeshOptimizationPolygons");
            }
        }

        public bool MeshOptimizationPreserveColorBoundaries
        {
            get { return meshOptimizationPreserveColorBoundaries; }
            set
            {
                meshOptimizationPreserveColorBoundaries = value;
                RaisePropertyChanged("MeshOptimizationPreserveColorBoundaries");
            }
        }

        public double MeshOptimizationSmoothing
        {
            get { return meshOptimizationSmoothing; }
            set
            {
                meshOptimizationSmoothing = value;
                RaisePropertyChanged("MeshOptimizationSmoothing");
            }
        }

        public double MeshOptimizationHolePlanarAngleTolerance
        {
            get { return meshOptimizationHolePlanarAngleTolerance; }
            set
            {
                meshOptimizationHolePlanarAngleTolerance = value;
                RaisePropertyChanged("MeshOptimizationHolePlanarAngleTolerance");
            }
        }

        /// <summary>
        /// No clamping: HoleSizeLow, HoleSizeHigh and HoleSizeMaxLimit are stored as given, so a
        /// low value above the high one, or a high value above the limit, isn't prevented here.
        /// </summary>
        public double HoleSizeLow
        {
            get { return holeSizeLow; }
            set
            {
                holeSizeLow = value;
                RaisePropertyChanged("HoleSizeLow");
            }
        }

        public double HoleSizeHigh
        {
            get { return holeSizeHigh; }
            set
            {
                holeSizeHigh = value;
                RaisePropertyChanged("HoleSizeHigh");
            }
        }

        public double HoleSizeMaxLimit
        {
            get { return holeSizeMaxLimit; }
            set
            {
                holeSizeMaxLimit = value;
                RaisePropertyChanged("HoleSizeMaxLimit");
            }
        }

        public Visibility MeshControlVisibility
        {
            get { return meshControlVisibility; }
            set
            {
                meshControlVisibility = value;
                RaisePropertyChanged("MeshControlVisibility");
            }
        }

        public bool CanEdit
        {
            get { return canEdit; }
            set
            {
                // Skipping equal values means a binding that writes back the same value raises no
                // further event.
                if (canEdit == value)
                {
                    return;
                }

                canEdit = value;
                RaisePropertyChanged(nameof(CanEdit));
            }
        }

        /// <summary>
        /// The string must match the property name exactly, or bound views won't refresh. The
        /// null-conditional call makes raising the event with no subscribers a no-op.
        /// </summary>
        private void RaisePropertyChanged(string caller)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(caller));
        }
    }
}
