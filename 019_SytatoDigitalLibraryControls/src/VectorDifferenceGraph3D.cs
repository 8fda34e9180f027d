/*
 * Shows a distance matrix as coloured spheres in a 3D scene, with a 2D label canvas laid over it,
 * and can cycle through every ordered pair of points with animation. UpdateGraph turns the
 * pairwise distances into up to three coordinates per item, scales and centres them, and builds
 * spheres, labels and comparison pairs. UpdateLabels projects each sphere's stored 3D position
 * onto the canvas whenever the size, the trackball camera or the rotation clock changes. While
 * Animated is true, StartPairCycling, FindNextPair, the rotation and opacity clocks and
 * m_callerAnimate form a loop that moves to the next pair after each information-panel fade.
 * InitializeFromTemplate must run before UpdateGraph does anything, because the template parts it
 * finds are required.
 */
namespace Sytato.DigitalLibrary.Controls {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
  using System.Windows.Media.Animation;
  using System.Windows.Media.Media3D;
  using System.Windows.Shapes;
	using Sytato.DigitalLibrary.ViewModels;
  using Sytato.Utility;
  using Sytato.Utility.Windows;

	/// <summary>
	/// A control that displays an N-dimensional vector difference graph of vector resources as a 3D scene
	/// </summary>
	public class VectorDifferenceGraph3D : VectorDifferenceGraph {
    #region Constants

    /// <summary>
    /// Number of coordinates each item is reduced to; matrices with more items than this are passed
    /// through FastMap.Compute.
    /// </summary>
    private const int c_nDimensions = 3;
    /// <summary>
    /// Delay given to m_callerAnimate, which calls StartPairCycling to move on to the next pair
    /// after the information panel fades out.
    /// </summary>
    private const int c_nSecondsBetweenPairs = 2;
    /// <summary>
    /// Size limits for each label ContentPresenter, in device-independent units.
    /// </summary>
    private const int c_nMaxLabelWidth = 120;
    private const int c_nMaxLabelHeight = 50;
    /// <summary>
    /// Length of each rotation keyframe segment: the first key lands at 2.5 s and the second at 5
    /// s.
    /// </summary>
    private const double c_fSecondsPerRotation = 2.5;
    /// <summary>
    /// Used both to scale every sphere mesh and as the offset along the camera's right axis when
    /// the projected sphere radius is measured, so the two must stay equal.
    /// </summary>
    private const double c_fSphereScaleFactor = 0.0625;
    /// <summary>
    /// After scaling, the largest coordinate maps to this value, e.g. fMax 10 gives fHalfMax 5, so
    /// 10 becomes 2.0 and 5 becomes 1.0.
    /// </summary>
    private const double c_fFitWithin = 2.0;

    #endregion //Constants

    #region Properties

    #region ShowLabels

    /// <summary>
    /// Identifies the <c cref="VectorDifferenceGraph3D.ShowLabels" /> dependancy property.
    /// </summary>
    public static readonly DependencyProperty ShowLabelsProperty = DependencyProperty.Register("ShowLabels", typeof(bool),  typeof(VectorDifferenceGraph3D), new PropertyMetadata(true, OnPropertyChangedRequiringUpdate));

    /// <summary>
    /// Gets or sets whether to show labeling for spheres.
    /// </summary>
    public bool ShowLabels {
        get {
            return (bool)GetValue(ShowLabelsProperty); 
        }
        set {
            SetValue(ShowLabelsProperty, value);
        }
    }

    #endregion //ShowLabels
    
    #region ShowInformationPanel

    /// <summary>
    /// Identifies the <c cref="VectorDifferenceGraph3D.ShowInformationPanel" /> dependancy property.
    /// </summary>
    public static readonly DependencyProperty ShowInformationPanelProperty = DependencyPropertyUtility<VectorDifferenceGraph3D>.Register(x => x.ShowInformationPanel, true);

    /// <summary>
    /// Gets or sets whether information panel is shown.
    /// </summary>
    public bool ShowInformationPanel {
        get {
            return (bool)GetValue(ShowInformationPanelProperty); 
        }
        set {
            SetValue(ShowInformationPanelProperty, value);
        }
    }

    #endregion

    #region SphereMeshSegments

    /// <summary>
    /// Identifies the <c cref="VectorDifferenceGraph3D.SphereMeshSegments" /> dependancy property.
    /// </summary>
    public static readonly DependencyProperty SphereMeshSegmentsProperty =
        DependencyProperty.Register(
                "SphereMeshSegments",
                typeof(int),
                typeof(VectorDifferenceGraph3D),
                new PropertyMetadata(32, OnSphereMeshSegmentsPropertyChanged)
                );

    /// <summary>
    /// Gets or sets the quality of the sphere mesh for point representation.
    /// </summary>
    public int SphereMeshSegments {
        get {
            return (int)GetValue(SphereMeshSegmentsProperty);
        }
        set {
            SetValue(SphereMeshSegmentsProperty, value);
        }
    }
    #endregion // SphereMeshSegments

    #region Animated

    /// <summary>
    /// Identifies the <c cref="VectorDifferenceGraph3D.Animated" /> dependancy property.
    /// </summary>
    public static readonly DependencyProperty AnimatedProperty =
      DependencyProperty.Register("Animated",
        typeof(bool),
        typeof(VectorDifferenceGraph3D),
        new PropertyMetadata(false, OnAnimatePropertyChanged));

    /// <summary>
    /// Gets or sets whether comparisons are animated.
    /// </summary>
    public bool Animated {
      get {
        return (bool)GetValue(AnimatedProperty);
      }
      set {
        SetValue(AnimatedProperty, value);
      }
    }

    #endregion // Animated

    #endregion // Properties

    #region Constructors

    /// <summary>
    /// Points the default style key at this type, so the control's template, with its PART_ named
    /// elements, is looked up under this type.
    /// </summary>
    static VectorDifferenceGraph3D() {
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VectorDifferenceGraph3D), new FrameworkPropertyMetadata(typeof(VectorDifferenceGraph3D)) );
		}

		/// <summary>
		/// The mesh is built here because UpdateGraph reuses m_meshSphere for every sphere. Load
		/// and unload events start the pair cycle again and stop it, so clocks do not keep running
		/// while the control is out of the tree.
		/// </summary>
		public VectorDifferenceGraph3D() {
			this.UpdateSphereMesh();

      // The caller holds a two-second span and StartPairCycling; Animation_OnCompleted asks it to
      // call soon after each information-panel fade finishes.
      m_callerAnimate = new DispatcherCaller(TimeSpan.FromSeconds(c_nSecondsBetweenPairs), StartPairCycling);

      Unloaded += VectorDifferenceGraph3D_Unloaded;
      Loaded += VectorDifferenceGraph3D_Loaded;
		}

    void VectorDifferenceGraph3D_Loaded(object sender, RoutedEventArgs e) {
      if (Animated)
        StartPairCycling();
    }

    void VectorDifferenceGraph3D_Unloaded(object sender, RoutedEventArgs e) {
      StopPairCycling();
    }

		#endregion

    #region Methods

    /// <summary>
    /// Clears the graph.
    /// </summary>
    public void ClearGraph() {
      // Cycling is stopped first so the clocks are detached and their handlers removed before the
      // lists they read are set to null.
      StopPairCycling();
      m_listPairs = null;
      m_collPresenters = null;
      m_clockRotation = null;
      m_clockOpacity = null;
      m_nPairIndex = 0;

      if (m_modelGroupPlots != null) {
        m_modelGroupPlots.Children.Clear();
        // Resets the group to identity, dropping any rotation transform that an animation clock
        // was applied to.
        m_modelGroupPlots.Transform = System.Windows.Media.Media3D.Transform3D.Identity;
      }

      if (m_canvasLabels != null)
        m_canvasLabels.Children.Clear();

      // Mouse handlers are removed here because UpdateGraph adds them again each time; without
      // this every rebuild would add a duplicate subscription.
      if (m_canvasLabels != null) {
        m_canvasLabels.MouseLeftButtonDown -= Canvas_OnMouseLeftButtonDown;
        m_canvasLabels.MouseLeftButtonUp -= Canvas_OnMouseLeftButtonUp;
        m_canvasLabels.MouseMove -= Canvas_OnMouseMove;
      }
    }

    /// <summary>
    /// Updates a graph when Matrix is changed and when any related parameter is changed.
    /// </summary>
    public override void UpdateGraph() {
      // Does nothing until InitializeFromTemplate has found the plot group, camera and label
      // canvas.
      if (m_modelGroupPlots == null || m_camera == null || m_canvasLabels == null)
        return;

      ClearGraph();

      // Every rebuild starts with a new rotation transform, so the rotation clocks animate this
      // instance and no earlier one.
      m_modelGroupPlots.Transform = new RotateTransform3D();

      m_canvasLabels.MouseLeftButtonDown += Canvas_OnMouseLeftButtonDown;
      m_canvasLabels.MouseLeftButtonUp += Canvas_OnMouseLeftButtonUp;
      m_canvasLabels.MouseMove += Canvas_OnMouseMove;

      // The pair list is created before the null-matrix check, so later code that reads
      // m_listPairs.Count finds an empty list when there is no matrix.
      m_listPairs = new List<VectorComparisonPair>();

      var distanceMatrix = this.Matrix;
      if (distanceMatrix == null)
        return;

      // Copies the matrix into a square array with one row and one column per id; entry [i, j]
      // holds Distance(i, j).
      var distances = new double[distanceMatrix.Count, distanceMatrix.Count];
      for (var i = 0; i < distanceMatrix.Count; i++)
        for (var j = 0; j < distanceMatrix.Count; j++)
          distances[i, j] = distanceMatrix.Distance(i, j);

      double[,] normalizedVectors;
      int m = distances.GetLength(0);
      // More than three items are reduced to three coordinates. Two items and one item are padded
      // into a 3x3 array with zeros. Exactly three items use the distance rows directly as
      // coordinates.
      if (m > c_nDimensions) {
        normalizedVectors = FastMap.Compute(c_nDimensions, distances);
      } else if (m == 2) {
        normalizedVectors = new double[3, 3];
        normalizedVectors[0, 0] = distances[0, 0];
        normalizedVectors[1, 0] = distances[1, 0];
        normalizedVectors[0, 1] = distances[0, 1];
        normalizedVectors[1, 1] = distances[1, 1];
      } else if (m == 1) {                
        normalizedVectors = new double[3, 3];
        normalizedVectors[0, 0] = distances[0, 0];
      } else {
        normalizedVectors = distances;
      }
  
      // fMax is the largest value among the first three columns of all rows, which sets the scale
      // that fits the points into the scene.
      double fMax = double.NegativeInfinity;
      for (var i = 0; i < m; i++) {        
        fMax = Max(fMax, normalizedVectors[i, 0], normalizedVectors[i, 1], normalizedVectors[i, 2]);
      }

      // When every coordinate is zero, fMax becomes c_fFitWithin, so fHalfMax is 1 and the
      // positions are used unscaled; this also keeps the division from being by zero.
      if (fMax == 0)
        fMax = c_fFitWithin;

      var fHalfMax = fMax / c_fFitWithin;

      // Presenters are added only when ShowLabels is true, so this list can hold fewer entries
      // than there are models.
      m_collPresenters = new List<ContentPresenter>(m);
      IList<Brush> brushes = this.PointBrushes;
      for (var i = 0; i < m; i++) {
        var transformGroup = new Transform3DGroup();
        // Each sphere shares the static scale transform and then gets its own translation. The
        // centring translation added later is the third child of the same group.
        transformGroup.Children.Add(s_scaleTransformSpherePoints);

        // Example: coordinates (10, 5, 0) with fHalfMax 5 give the position (2, 1, 0).
        var positionPoint = new Point3D(normalizedVectors[i, 0] / fHalfMax, normalizedVectors[i, 1] / fHalfMax, normalizedVectors[i, 2] / fHalfMax);
        var vecTranslate = positionPoint - s_ptOrigin;          
        transformGroup.Children.Add(new TranslateTransform3D(vecTranslate));

        // Brushes are reused round-robin, e.g. 3 brushes and 5 points give brush indices 0, 1, 2,
        // 0, 1.
        var modelPoint = new GeometryModel3D(m_meshSphere, new DiffuseMaterial(brushes[i % brushes.Count])) {
          Transform = transformGroup
        };
        m_modelGroupPlots.Children.Add(modelPoint);

        if (this.ShowLabels) {
          // The unscaled sphere centre is stored in Tag. The label projection, the pair rotation
          // and the centring below all read and update it there.
          var cp = new ContentPresenter {
            MaxWidth = c_nMaxLabelWidth,
            MaxHeight = c_nMaxLabelHeight,
            Content = distanceMatrix.Ids[i],
            Tag = positionPoint
          };

          // Mouse moves over a label also count as drag movement, so a drag that passes over
          // labels does not toggle Animated on release.
          cp.MouseMove += Canvas_OnMouseMove;

          m_canvasLabels.Children.Add(cp);
          m_collPresenters.Add(cp);
        }
      }
      
      //NOTE: Center the spheres about the origin so that there isn't any 'off-centered' rotation.
      Point3D ptCenterOfBB3 = _3DTools.MathUtils.GetCenter(m_modelGroupPlots.Bounds);
      // If the bounds centre has a NaN X, the origin is used, so the centring shift becomes zero
      // and no NaN enters the transforms.
      if (Double.IsNaN(ptCenterOfBB3.X)) {
        ptCenterOfBB3 = new Point3D(0, 0, 0);
      }
      // The same shift is added to every model and every label Tag, so labels and spheres stay
      // matched while the group rotates about the origin.
      var vecDistance = s_ptOrigin - ptCenterOfBB3;
      foreach (Model3D model in m_modelGroupPlots.Children) {
        var transformGroup = (Transform3DGroup)model.Transform;
        transformGroup.Children.Add(new TranslateTransform3D(vecDistance));
        model.Transform = transformGroup;         
      }
      
      foreach (ContentPresenter cp in m_collPresenters) {
        var distance = (Point3D)cp.Tag;
        distance.X += vecDistance.X;
        distance.Y += vecDistance.Y;
        distance.Z += vecDistance.Z;
        cp.Tag = distance;
      }

      //NOTE: Build the comparison pairs
      foreach (var outer in m_collPresenters)
      foreach (var inner in m_collPresenters) {
        // Builds every ordered pair of distinct labelled points, e.g. 3 points give 6 pairs.
        // Models are found by the presenter's index, which matches the model index only while
        // every point has a presenter.
        if (outer == inner)
          continue;

        int outerIndex = m_collPresenters.IndexOf(outer);
        int innerIndex = m_collPresenters.IndexOf(inner);

        var outerGeometry = new VectorTitleGeometry {
          Model = (GeometryModel3D)m_modelGroupPlots.Children[outerIndex],
          Title = outer
        };
        var innerGeometry = new VectorTitleGeometry {
          Model = (GeometryModel3D)m_modelGroupPlots.Children[innerIndex],
          Title = inner
        };
        m_listPairs.Add(new VectorComparisonPair {
          Start = outerGeometry,
          End = innerGeometry
        });
      }
      
      // Deferred to Background priority, so the first projection runs after work at higher
      // dispatcher priorities, such as layout, has been processed.
      DispatcherUtility.BeginInvoke(this.Dispatcher, System.Windows.Threading.DispatcherPriority.Background, () => {
          UpdateLabels(null, null);
        });

      // The first pair is stored as the current one. FindNextPair increments the index before it
      // reads the list, so the first animated step shows the pair at index 1.
      if (m_listPairs.Count > 0) {
        m_pairCurrent = m_listPairs.First();
        if (this.Animated)
          StartPairCycling();
      }
    }

    /// <summary>
    /// Provides derived classes an opportunity to handle changes to the <c cref="FrameworkElement.RenderSize" />
    /// property.
    /// </summary>
    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
      // Label positions depend on ActualWidth and ActualHeight, so a size change needs a new
      // projection once a model exists.
      base.OnRenderSizeChanged(sizeInfo);

      //NOTE: This needs to happen... It isn't guarenteed to happen through another event handler.
      if (m_collPresenters != null)  // indication that there is a model to work with
        UpdateLabels(null, null);
    }

    /// <summary>
    /// Runs whenever a template is applied. A new trackball is made each time and listens to the
    /// label canvas, so drags on the canvas rotate the camera.
    /// </summary>
    protected override void InitializeFromTemplate() {
      m_trackball = new _3DTools.Trackball();

      //Detatch the old camera transform.            
      if (m_camera != null)
        m_camera.Transform = null;
        
      m_canvasLabels = this.Template.FindName("PART_LabelCanvas", this) as Canvas;
      if (m_canvasLabels != null)
        m_trackball.EventSource = m_canvasLabels;

      // A hard cast: the template must supply PART_Camera as a PerspectiveCamera, or an exception
      // is thrown here.
      m_camera = (PerspectiveCamera)this.Template.FindName("PART_Camera", this);
      m_camera.Transform = m_trackball.Transform;
      // Every trackball change projects the labels again, so they follow the spheres while the
      // user rotates the view.
      m_camera.Transform.Changed += UpdateLabels;

      m_modelGroupPlots = this.Template.FindName("PART_PlotGroup", this) as Model3DGroup;

      m_cpInformationPanel = this.Template.FindName("PART_InformationPanel", this) as ContentPresenter;

      // Passed to LabelPlacement when each label is positioned: the label canvas and the first
      // Viewport3DVisual found breadth-first in this control's visual tree.
      m_collVisualsToHitTest = new Visual[] {
              m_canvasLabels,
              VisualTreeUtility.FindDescendant<System.Windows.Media.Media3D.Viewport3DVisual>(this, TreeTraversal.BreadthFirst)
        };
    }

    /// <summary>
    /// Does nothing until the template has supplied the information panel; otherwise shows or hides
    /// it and moves on to the next pair.
    /// </summary>
    void StartPairCycling() {
      if (m_cpInformationPanel == null)
        return;
      m_cpInformationPanel.Visibility = ShowInformationPanel ? Visibility.Visible : Visibility.Hidden;
      
      FindNextPair();
    }

    /// <summary>
    /// Pauses and detaches both clocks, cancels any pending call to StartPairCycling, brings all
    /// labels back to full opacity, and hides the connecting line and the panel.
    /// </summary>
    void StopPairCycling() {
      if (m_clockRotation != null) {
        if (m_clockRotation.Controller != null) {
          m_clockRotation.Controller.Pause();
        }
        m_clockRotation.CurrentTimeInvalidated -= GroupPlots_OnCurrentStateInvalidated;
        m_clockRotation = null;
      }

      if (m_clockOpacity != null) {
        if (m_clockOpacity.Controller != null) {
          m_clockOpacity.Controller.Pause();
        }
        m_clockOpacity.Completed -= Animation_OnCompleted;
        m_clockOpacity.CurrentTimeInvalidated -= Animation_OnCurrentTimeInvalidated;    
        m_clockOpacity = null;
      }

      m_callerAnimate.Cancel();

      SetAllLabelsOpacity(1.0);
      SetOverlayOpacity(0.0);
    }

    /// <summary>
    /// Advances the index with wraparound, e.g. with 6 pairs index 5 becomes 0. The current pair is
    /// then highlighted, rotated towards and described.
    /// </summary>
    void FindNextPair() {
      if (m_listPairs == null || m_listPairs.Count == 0)
        return;

      m_nPairIndex++;
      if (m_nPairIndex > m_listPairs.Count - 1)
        m_nPairIndex = 0;

      m_pairCurrent = m_listPairs[m_nPairIndex];

      HighlightPairs();
      RotateBetweenModels();
      AnimateInformationPanel();
    }

    /// <summary>
    /// Fades every label to 0.3 opacity and then brings only the current pair's two labels back to
    /// full opacity.
    /// </summary>
    void HighlightPairs() {
      //NOTE: Fade 'other' titles to give more focus on 'the pair'.
      SetAllLabelsOpacity(0.3);

      //NOTE: Show the 'pair' effected titles.
      var start = m_pairCurrent.Start;
      var startTitle = start.Title;
      var end = m_pairCurrent.End;
      var endTitle = end.Title;

      startTitle.Opacity = 1.0;
      endTitle.Opacity = 1.0;
    }

    /// <summary>
    /// Animates the plot group in two steps. First it turns about the axis perpendicular to the
    /// camera-to-midpoint direction and the Z axis, adding that angle to the current angle. Then it
    /// turns so that the pair's direction meets the X axis.
    /// </summary>
    void RotateBetweenModels() {
      var start = m_pairCurrent.Start;
      var startPresenter = start.Title;
      var startPoint = (Point3D)startPresenter.Tag;

      var end = m_pairCurrent.End;
      var endPresenter = end.Title;
      var endPoint = (Point3D)endPresenter.Tag;

      var ptCamera = m_camera.Position;
      var vec = endPoint - startPoint;
      // Midpoint of the pair, e.g. start (0, 0, 0) and end (2, 2, 0) give (1, 1, 0).
      var ptMidpoint = new Point3D(startPoint.X + vec.X / 2.0f, startPoint.Y + vec.Y / 2.0f, startPoint.Z + vec.Z / 2.0f);

      var vecFrom = ptMidpoint - ptCamera;
      double fRZ = Vector3D.AngleBetween(vecFrom, s_zAxis);
      Vector3D vecAxisZ = Vector3D.CrossProduct(vecFrom, s_zAxis);
      // A zero cross product means the two vectors are parallel and give no rotation axis, so the
      // method returns and the rotation is left as it is for this pair.
      if (!IsValidVector(vecAxisZ)) {
        return;
      }

      double fRX = Vector3D.AngleBetween(vec, s_xAxis);
      Vector3D vecAxisX = Vector3D.CrossProduct(vec, s_xAxis);
      if (!IsValidVector(vecAxisX)) {
        return;
      }

      // The current quaternion is read so that the first keyframe continues from the angle already
      // reached.
      var rotation = (QuaternionRotation3D)m_modelGroupPlots.GetValue(RotateTransform3D.RotationProperty);

      var quartFrom = new QuaternionRotation3D {
        Quaternion = new Quaternion(vecAxisZ, rotation.Quaternion.Angle + fRZ)
      };

      //NOTE: Set the starting point to be 'where we left off'
      var firstKeyframe = new SplineRotation3DKeyFrame {
        KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(c_fSecondsPerRotation)),
        Value = quartFrom
      };

      var quartTo = new QuaternionRotation3D {
        Quaternion = new Quaternion(vecAxisX, fRX)
      };

      var secondKeyframe = new SplineRotation3DKeyFrame {
        KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(c_fSecondsPerRotation * 2)),
        Value = quartTo
      };

      var keyFrames = new Rotation3DKeyFrameCollection { firstKeyframe, secondKeyframe };

      var rotateAnimation = new Rotation3DAnimationUsingKeyFrames {
        KeyFrames = keyFrames
      };

      // The handler is taken off the old clock before it is replaced, so only the newest rotation
      // clock triggers label updates.
      if (m_clockRotation != null) {
        m_clockRotation.CurrentTimeInvalidated -= GroupPlots_OnCurrentStateInvalidated;
      }
      m_clockRotation = rotateAnimation.CreateClock(true) as AnimationClock;
      m_clockRotation.CurrentTimeInvalidated += GroupPlots_OnCurrentStateInvalidated;
      m_modelGroupPlots.Transform.ApplyAnimationClock(RotateTransform3D.RotationProperty, m_clockRotation);
    }

    /// <summary>
    /// The panel fades in to opacity 1 over 5 s and out to 0 by 10 s. FillBehavior.Stop drops the
    /// animated value at the end, and the Completed event starts the delay before the next pair.
    /// </summary>
    void AnimateInformationPanel() {
      m_cpInformationPanel.Opacity = 0;

      TimeSpan ts1 = TimeSpan.FromSeconds(5.0);
      TimeSpan ts2 = ts1.Add(ts1);
      var dkf1 = new LinearDoubleKeyFrame {
        KeyTime = KeyTime.FromTimeSpan(ts1),
        Value = 1.0
      };
      var dkf2 = new LinearDoubleKeyFrame {
        KeyTime = KeyTime.FromTimeSpan(ts2),
        Value = 0.0
      };
      var animationOpacity = new DoubleAnimationUsingKeyFrames {
        KeyFrames = new DoubleKeyFrameCollection { dkf1, dkf2 },
        FillBehavior = FillBehavior.Stop
      };

      // Each PairPercentages entry holds a completed fraction and a maximum count, e.g. 0.4 and 25
      // give a count of 10 and a remainder of 0.6. The panel content is left unchanged when there
      // is no entry for the index.
      if (this.PairPercentages != null && m_nPairIndex < this.PairPercentages.Count) {
        var pair = this.PairPercentages[m_nPairIndex];
        var fPairComplete = pair.First;
        var nMaxCount = pair.Second;
        var nCount = (int)(fPairComplete * nMaxCount);
        m_cpInformationPanel.Content = new ComparisonInformationPanel(nCount, nMaxCount, 1 - fPairComplete);
      }

      if (m_clockOpacity != null) {
        m_clockOpacity.Completed -= Animation_OnCompleted;
        m_clockOpacity.CurrentTimeInvalidated -= Animation_OnCurrentTimeInvalidated;
      }

      // Connects the fade clock to pair cycling through Completed, and to the line opacity through
      // CurrentTimeInvalidated.
      m_clockOpacity = animationOpacity.CreateClock(true) as AnimationClock;
      m_clockOpacity.Completed += Animation_OnCompleted;
      m_clockOpacity.CurrentTimeInvalidated += Animation_OnCurrentTimeInvalidated;

      m_cpInformationPanel.ApplyAnimationClock(ContentPresenter.OpacityProperty, m_clockOpacity);
    }

    void SetAllLabelsOpacity(double fOpacity) {
      if (m_collPresenters != null)
        foreach (var contentPresenter in m_collPresenters) {
          contentPresenter.Opacity = fOpacity;
        }
    }

    /// <summary>
    /// The connecting line lives only on m_pairCurrent: the pair is a struct, so setting it in
    /// UpdateLines does not change the copy held in m_listPairs.
    /// </summary>
    void SetOverlayOpacity(double fOpacity) {
      if (m_pairCurrent.ConnectingLine != null)
        m_pairCurrent.ConnectingLine.Opacity = fOpacity;
      if (m_cpInformationPanel != null)
        m_cpInformationPanel.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Updates the vector title label positions in the 3D scene when the projected 2D space changes.
    /// </summary>
    /// <param name="sender">The TransformedBounds object which has changed.</param>
    /// <param name="e">Unused.</param>
    void UpdateLabels(object sender, EventArgs e) {
      // Skips the projection when labels are off, when no graph is built or before layout has
      // given a width. The canvas is emptied because ProjectOnto2DSurface adds every presenter
      // back.
      if (!ShowLabels || m_collPresenters == null || this.ActualWidth == 0)
        return;

      m_canvasLabels.Children.Clear();
      var pointCollection = ProjectOnto2DSurface(m_camera);
      // Lines are drawn only while animating, so the static view shows labels alone.
      if (this.Animated && m_listPairs.Count > 0) {
        UpdateLines(pointCollection);        
      }
    }

    /// <summary>
    /// Draws the connecting lines per model
    /// </summary>
    void UpdateLines(System.Collections.Generic.IEnumerable<Point> coll2DPoints) {
      // Builds the 2D point pairs in the same i, j order, skipping i == j, that UpdateGraph uses
      // for m_listPairs, so index m_nPairIndex picks matching endpoints in both lists.
      var coll2DPairs = new List<TupleStruct<Point, Point>>();
      var list2DPoints = coll2DPoints.ToList();
      for (var i = 0; i < list2DPoints.Count; i++) {
        for (var j = 0; j < list2DPoints.Count; j++) {
          if (i == j)
            continue;

          coll2DPairs.Add(new TupleStruct<Point, Point>(list2DPoints[i], list2DPoints[j]));
        }
      }

      //NOTE: Draw the active connecting line
      VectorComparisonPair pair = m_listPairs[m_nPairIndex];

      VectorTitleGeometry start = pair.Start;
      var startMaterial = (DiffuseMaterial)start.Model.Material;

      VectorTitleGeometry end = m_listPairs[m_nPairIndex].End;
      var endMaterial = (DiffuseMaterial)end.Model.Material;

      // Casting to SolidColorBrush needs each entry in PointBrushes to be a solid colour brush.
      var startBrush = (SolidColorBrush)startMaterial.Brush;
      var endBrush = (SolidColorBrush)endMaterial.Brush;

      TupleStruct<Point, Point> points = coll2DPairs[m_nPairIndex];
      var start2DPoint = points.First;
      var end2DPoint = points.Second;
      var linearGradientBrush = new Line {
        X1 = start2DPoint.X,
        Y1 = start2DPoint.Y,
        X2 = end2DPoint.X,
        Y2 = end2DPoint.Y,
        StrokeThickness = 1.0
      };

      // Flips the gradient's stop order when the line runs right to left, so that each end keeps
      // its own sphere's colour.
      linearGradientBrush.Stroke = linearGradientBrush.X1 <= linearGradientBrush.X2 ? new LinearGradientBrush(startBrush.Color, endBrush.Color, 0) : new LinearGradientBrush(endBrush.Color, startBrush.Color, 0);

      m_pairCurrent.ConnectingLine = linearGradientBrush;
      m_canvasLabels.Children.Add(linearGradientBrush);
    }

    void UpdateSphereMesh() {
      // The mesh is frozen where possible, so a single instance can be shared by every sphere
      // model.
      m_meshSphere = MeshUtility.CreateSphere(this.SphereMeshSegments, this.SphereMeshSegments);
      FreezableUtility.TryFreeze(m_meshSphere);
    }

    /// <summary>
    /// Performs animation when releasing left mouse button without drag
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void Canvas_OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
      // A press and release with no movement in between counts as a click and flips Animated; a
      // drag leaves it alone because the trackball handled it.
      if (!m_bMouseHasMoved) {
        this.Animated = !this.Animated;
      }
      m_bDragging = false;
      m_bMouseHasMoved = false;
    }

    /// <summary>
    /// Updates the labels when the rotation clock has run, allowing the connecting lines to update accordingly.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void GroupPlots_OnCurrentStateInvalidated(object sender, EventArgs e) {
      //NOTE: The clocks may already have been cleared when this fires.
      if (m_clockOpacity == null || m_clockRotation == null)
        return;
      // Projects the labels again on each rotation tick, so the labels and the connecting line
      // follow the spinning spheres.
      UpdateLabels(null, null);
    }
        
    /// <summary>
    /// Marks start of drag.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void Canvas_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
      m_bDragging = true;
    }

    /// <summary>
    /// Marks drag action.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void Canvas_OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
      if (m_bDragging) {
        m_bMouseHasMoved = true;
      }
    }
    
    /// <summary>
    /// Marks the end of one pair's display; m_callerAnimate then calls StartPairCycling after its
    /// two-second span.
    /// </summary>
    void Animation_OnCompleted(object sender, EventArgs e) {
      m_callerAnimate.CallSoon();
    }

    /// <summary>
    /// Fades the connecting line in and out as a triangle of the panel clock's progress, e.g.
    /// progress 0.25 and 0.75 both give 0.5, and 0.5 gives the peak of 1.0.
    /// </summary>
    void Animation_OnCurrentTimeInvalidated(object sender, EventArgs e) {
      if (m_clockOpacity == null || m_clockOpacity.IsPaused)
        return;

      var clockProgress = m_clockOpacity.CurrentProgress;
      if (!clockProgress.HasValue)
        return;

      var connectingLine = m_pairCurrent.ConnectingLine;
      if (connectingLine == null)
        return;

      if (clockProgress <= 0.5 && clockProgress.HasValue) {
        connectingLine.Opacity = 2.0f * clockProgress.Value;
      } else {
        connectingLine.Opacity = (1.0f - clockProgress.Value) * 2.0f;
      }
    }

    /// <summary>
    /// Projecs the 3D scene onto the view's canvas, 'fitting' the projection into 2D
    /// </summary>
    /// <param name="camera">The camera transform</param>
    /// <returns>A collection of points at which there are points in the 3D scene</returns>
    System.Windows.Media.PointCollection ProjectOnto2DSurface(PerspectiveCamera camera) {
      // Camera position, look direction and up direction are taken through the trackball
      // transform, so the projection matches the view the user has rotated to.
      var ptCamera = camera.Transform.Transform(camera.Position);
      var vecCameraLookAt = camera.Transform.Transform(camera.LookDirection);
      vecCameraLookAt.Normalize();
      var vecCameraUp = camera.Transform.Transform(camera.UpDirection);
      var vecCameraRight = Vector3D.CrossProduct(vecCameraLookAt, vecCameraUp);
      vecCameraRight.Normalize();
      Vector3D vecSphereScaled = Vector3D.Multiply(c_fSphereScaleFactor, vecCameraRight);

      var fWidth = this.ActualWidth;
      // Distance from the eye to a screen plane as wide as the control for the field of view, e.g.
      // width 800 at 90 degrees gives 400 / tan 45 = 400.
      double fDistanceFromViewer = (fWidth / 2.0f) * (1.0f / Math.Tan(_3DTools.MathUtils.DegreesToRadians(camera.FieldOfView / 2.0f)));

      var collPoints = new System.Windows.Media.PointCollection();      
      foreach (ContentPresenter cp in m_collPresenters) {
        if (cp.Tag is Point3D) {
          //NOTE: Take the sphere's center and a point on its surface to the camera's right, so the projected radius can be found.
          var point0 = m_modelGroupPlots.Transform.Transform((Point3D)cp.Tag);
          var pointAbove = point0 + vecSphereScaled;
          var vectorViewer0 = point0 - ptCamera;
          var vectorViewerAbove = pointAbove - ptCamera;

          double fAlpha0 = Vector3D.AngleBetween(vecCameraLookAt, vectorViewer0);
          double fAlpha1 = Vector3D.AngleBetween(vecCameraLookAt, vectorViewerAbove);

          // Projects the angle off the look direction onto the screen plane as a distance from the
          // centre; the perpendicular part of the view vector then gives its direction.
          double fAdjacentBase = fDistanceFromViewer * Math.Tan(_3DTools.MathUtils.DegreesToRadians(fAlpha0));
          var fAdjacentCameraPoint = vectorViewer0 - vecCameraLookAt * Vector3D.DotProduct(vectorViewer0, vecCameraLookAt);

          double fOppositeBase = fDistanceFromViewer * Math.Tan(_3DTools.MathUtils.DegreesToRadians(fAlpha1));
          var fOppositeCameraPoint = vectorViewerAbove - vecCameraLookAt * Vector3D.DotProduct(vectorViewerAbove, vecCameraLookAt);

          // Splits that screen distance into right and up parts using the cosines of the
          // perpendicular component's angle to each camera axis. For a point straight ahead the
          // angle is undefined, and NaN results become zero.
          var fXWorld = fAdjacentBase * Math.Cos(_3DTools.MathUtils.DegreesToRadians(Vector3D.AngleBetween(vecCameraRight, fAdjacentCameraPoint)));
          var fYWorld = fAdjacentBase * Math.Cos(_3DTools.MathUtils.DegreesToRadians(Vector3D.AngleBetween(vecCameraUp, fAdjacentCameraPoint)));
          if (double.IsNaN(fXWorld)) fXWorld = 0.0f;
          if (double.IsNaN(fYWorld)) fYWorld = 0.0f;

          var fOppositeWorld = fOppositeBase * Math.Cos(_3DTools.MathUtils.DegreesToRadians(Vector3D.AngleBetween(vecCameraRight, fOppositeCameraPoint)));

          // Projected sphere radius: the screen X of a point one scale factor to the right of the
          // centre, minus the centre's screen X.
          var fRadius = fOppositeWorld - fXWorld;

          //NOTE: Fit the projection onto the 2D plane.
          var fCenterWidth = fWidth / 2.0f;
          var fCenterHeight = this.ActualHeight / 2.0f;

          fCenterWidth += fXWorld;
          // Screen coordinates grow downward.
          fCenterHeight -= fYWorld;

          var point = new Point(fCenterWidth, fCenterHeight);

          // Positions the label by the sphere's screen centre and radius; if TryUpdateLabel
          // returns false, FindBestPosition is called to place it.
          if (!LabelPlacement.TryUpdateLabel(cp, point, fRadius, m_collVisualsToHitTest)) {
            LabelPlacement.FindBestPosition(cp, point, fRadius, m_collVisualsToHitTest);
          }

          //NOTE: Draw label
          collPoints.Add(point);
          m_canvasLabels.Children.Add(cp);
        }
      }

      return collPoints;
    }
    
    /// <summary>
    /// True for any vector with a non-zero component; the rotation code uses it to reject
    /// zero-length axes from parallel cross products.
    /// </summary>
    static bool IsValidVector(Vector3D vec) {
      return vec.X != 0 || vec.Y != 0 || vec.Z != 0;
    }

    /// <summary>
    /// The mesh is rebuilt before the graph, because UpdateGraph gives the current m_meshSphere to
    /// every new sphere.
    /// </summary>
    static void OnSphereMeshSegmentsPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
      var ctrl = (VectorDifferenceGraph3D)sender;
      ctrl.UpdateSphereMesh();
      ctrl.UpdateGraph();
    }

    static void OnAnimatePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
      var ctrl = (VectorDifferenceGraph3D) sender;
      if (!ctrl.Animated) {
        ctrl.StopPairCycling();
      } else {
        ctrl.StartPairCycling();
      }
    }

    /// <summary>
    /// Takes any number of values so that a running maximum and three coordinates can be compared
    /// in one call.
    /// </summary>
    static double Max(params double[] values) {
      return values.Max();
    }
    #endregion

    #region NestedTypes

    /// <summary>
    /// An ordered pair of spheres being compared, plus the line drawn between them. As a struct,
    /// copies taken from the list are independent.
    /// </summary>
    struct VectorComparisonPair {
      public VectorTitleGeometry Start { get; set; }
      public VectorTitleGeometry End { get; set; }      
      public Line ConnectingLine { get; set; }
    }

    /// <summary>
    /// Links a sphere model with the label presenter whose Tag holds that sphere's position.
    /// </summary>
    struct VectorTitleGeometry {
      public GeometryModel3D Model { get; set; }
      public ContentPresenter Title { get; set; }
    }

    #endregion //NestedTypes

    #region Fields

    readonly DispatcherCaller m_callerAnimate;
    /// <summary>
    /// Together with m_bDragging this tells a click from a trackball drag: set only when the mouse
    /// moves while the button is held, and cleared on release.
    /// </summary>
    bool m_bMouseHasMoved;
    bool m_bDragging;
    /// <summary>
    /// Index into m_listPairs of the pair now shown, also used for PairPercentages and for the 2D
    /// pair list in UpdateLines.
    /// </summary>
    int m_nPairIndex;

    _3DTools.Trackball m_trackball;
    Geometry3D m_meshSphere;
    PerspectiveCamera m_camera;
    Model3DGroup m_modelGroupPlots;
    /// <summary>
    /// Visuals handed to LabelPlacement for hit testing when labels are positioned.
    /// </summary>
    Visual[] m_collVisualsToHitTest;
    List<ContentPresenter> m_collPresenters;
    List<VectorComparisonPair> m_listPairs;
    VectorComparisonPair m_pairCurrent;

    Canvas m_canvasLabels;
    ContentPresenter m_cpInformationPanel;
    /// <summary>
    /// Clocks of the current pair's rotation and panel fade; both are null when cycling is stopped,
    /// which GroupPlots_OnCurrentStateInvalidated checks.
    /// </summary>
    AnimationClock m_clockRotation;
    AnimationClock m_clockOpacity;

    //NOTE: Default is 0,0,0.
    static readonly Point3D s_ptOrigin;
    /// <summary>
    /// Shared by all sphere transform groups; the same factor is used for the radius probe in
    /// ProjectOnto2DSurface.
    /// </summary>
    static readonly ScaleTransform3D s_scaleTransformSpherePoints = new ScaleTransform3D(c_fSphereScaleFactor, c_fSphereScaleFactor, c_fSphereScaleFactor);
    /// <summary>
    /// Reference axes for the two rotation steps in RotateBetweenModels.
    /// </summary>
    static readonly Vector3D s_xAxis = new Vector3D(1, 0, 0);
    static readonly Vector3D s_zAxis = new Vector3D(0, 0, 1);
    #endregion //Fields
  }
}
