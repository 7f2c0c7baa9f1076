#pragma warning disable 1591

namespace PhotoBooster {
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Shapes;
    
    
    /// <summary>
    /// ctrlConvertPhoto
    /// </summary>
    public partial class ctrlConvertPhoto : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.UserControl = ((ctrlConvertPhoto)(target));
            return;
            case 2:
            this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
            this.LayoutRoot.DragOver += new System.Windows.DragEventHandler(this.LayoutRoot_DragOver);
            this.LayoutRoot.Drop += new System.Windows.DragEventHandler(this.LayoutRoot_Drop);
            return;
            case 3:
            this.stackProfiles = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 4:
            this.btnProfile1 = ((System.Windows.Controls.Button)(target));
            this.btnProfile1.Click += new System.Windows.RoutedEventHandler(this.btnProfile1_Click);
            return;
            case 5:
            this.txtProfile1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.btnProfile2 = ((System.Windows.Controls.Button)(target));
            this.btnProfile2.Click += new System.Windows.RoutedEventHandler(this.btnProfile2_Click);
            return;
            case 7:
            this.txtProfile2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.btnProfile3 = ((System.Windows.Controls.Button)(target));
            this.btnProfile3.Click += new System.Windows.RoutedEventHandler(this.btnProfile3_Click);
            return;
            case 9:
            this.txtProfile3 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 10:
            this.btnProfile4 = ((System.Windows.Controls.Button)(target));
            this.btnProfile4.Click += new System.Windows.RoutedEventHandler(this.btnProfile4_Click);
            return;
            case 11:
            this.txtProfile4 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 12:
            this.btnProfile5 = ((System.Windows.Controls.Button)(target));
            this.btnProfile5.Click += new System.Windows.RoutedEventHandler(this.btnProfile5_Click);
            return;
            case 13:
            this.txtProfile5 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 14:
            this.btnProfile6 = ((System.Windows.Controls.Button)(target));
            this.btnProfile6.Click += new System.Windows.RoutedEventHandler(this.btnProfile6_Click);
            return;
            case 15:
            this.txtProfile6 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 16:
            this.grid_PreviewAndList = ((System.Windows.Controls.Grid)(target));
            return;
            case 17:
            this.gridPreview = ((System.Windows.Controls.Grid)(target));
            this.gridPreview.SizeChanged += new System.Windows.SizeChangedEventHandler(this.gridPreview_SizeChanged);
            return;
            case 18:
            this.grid_ViewSelection = ((System.Windows.Controls.Grid)(target));
            return;
            case 19:
            this.txtTabView = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 20:
            this.btnViewCompare = ((System.Windows.Controls.Button)(target));
            this.btnViewCompare.Click += new System.Windows.RoutedEventHandler(this.btnViewCompare_Click);
            return;
            case 21:
            this.btnViewDual = ((System.Windows.Controls.Button)(target));
            this.btnViewDual.Click += new System.Windows.RoutedEventHandler(this.btnViewDual_Click);
            return;
            case 22:
            this.btnViewSplit = ((System.Windows.Controls.Button)(target));
            this.btnViewSplit.Click += new System.Windows.RoutedEventHandler(this.btnViewSplit_Click);
            return;
            case 23:
            this.btnToggleCompare = ((System.Windows.Controls.Button)(target));
            this.btnToggleCompare.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.btnViewCompare_PreviewMouseLeftButtonDown);
            this.btnToggleCompare.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.btnViewCompare_PreviewMouseLeftButtonUp);
            return;
            case 24:
            this.stackBtnZoom = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 25:
            this.btnViewFitSize = ((System.Windows.Controls.Button)(target));
            this.btnViewFitSize.Click += new System.Windows.RoutedEventHandler(this.btnViewFitSize_Click);
            return;
            case 26:
            this.btnViewFillSize = ((System.Windows.Controls.Button)(target));
            this.btnViewFillSize.Click += new System.Windows.RoutedEventHandler(this.btnViewFillSize_Click);
            return;
            case 27:
            this.btnViewFullSize = ((System.Windows.Controls.Button)(target));
            this.btnViewFullSize.Click += new System.Windows.RoutedEventHandler(this.btnViewFullSize_Click);
            return;
            case 28:
            this.stackZoom = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 29:
            this.txtTabViewSize = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 30:
            this.gridCompareView = ((System.Windows.Controls.Grid)(target));
            return;
            case 31:
            this.txtCompareOriginal = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 32:
            this.txtCompareEnhanced = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 33:
            this.scrollListOriginal = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 34:
            this.imgSingleOriginal = ((System.Windows.Controls.Image)(target));
            this.imgSingleOriginal.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.imgSingleOriginal_MouseLeftButtonDown);
            this.imgSingleOriginal.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.imgSingleOriginal_MouseLeftButtonUp);
            this.imgSingleOriginal.MouseMove += new System.Windows.Input.MouseEventHandler(this.imgSingleOriginal_MouseMove);
            return;
            case 35:
            this.scrollListPreview = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 36:
            this.imgSinglePreview = ((System.Windows.Controls.Image)(target));
            this.imgSinglePreview.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.imgSinglePreview_MouseLeftButtonDown);
            this.imgSinglePreview.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.imgSinglePreview_MouseLeftButtonUp);
            this.imgSinglePreview.MouseMove += new System.Windows.Input.MouseEventHandler(this.imgSinglePreview_MouseMove);
            return;
            case 37:
            this.imageTransform = ((System.Windows.Media.TranslateTransform)(target));
            return;
            case 38:
            this.gridDualView = ((System.Windows.Controls.Grid)(target));
            return;
            case 39:
            this.grid_Original = ((System.Windows.Controls.Grid)(target));
            return;
            case 40:
            this.scrollDualOriginal = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 41:
            this.imgDualOriginal = ((System.Windows.Controls.Image)(target));
            this.imgDualOriginal.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.imgDualOriginal_MouseLeftButtonDown);
            this.imgDualOriginal.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.imgDualOriginal_MouseLeftButtonUp);
            this.imgDualOriginal.MouseMove += new System.Windows.Input.MouseEventHandler(this.imgDualOriginal_MouseMove);
            return;
            case 42:
            this.button_OpenFile = ((System.Windows.Controls.Button)(target));
            this.button_OpenFile.Click += new System.Windows.RoutedEventHandler(this.btnOpenPhoto_Click);
            return;
            case 43:
            this.grid_Preview = ((System.Windows.Controls.Grid)(target));
            return;
            case 44:
            this.txt_PreviewRight = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 45:
            this.txt_OriginalRight = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 46:
            this.scrollDualPreview = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 47:
            this.grid_PreviewImgContainer = ((System.Windows.Controls.Grid)(target));
            this.grid_PreviewImgContainer.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.grid_PreviewImgContainer_MouseLeftButtonUp);
            this.grid_PreviewImgContainer.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.grid_PreviewImgContainer_MouseLeftButtonDown);
            this.grid_PreviewImgContainer.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.grid_PreviewImgContainer_MouseLeftButtonDown);
            this.grid_PreviewImgContainer.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.grid_PreviewImgContainer_MouseLeftButtonUp);
            return;
            case 48:
            this.imgDualPreview = ((System.Windows.Controls.Image)(target));
            this.imgDualPreview.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.imgDualPreview_MouseLeftButtonDown);
            this.imgDualPreview.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.imgDualPreview_MouseLeftButtonUp);
            this.imgDualPreview.MouseMove += new System.Windows.Input.MouseEventHandler(this.imgDualPreview_MouseMove);
            return;
            case 49:
            this.imgDualOriginal_Copy = ((System.Windows.Controls.Image)(target));
            return;
            case 50:
            this.button_SaveFile = ((System.Windows.Controls.Button)(target));
            this.button_SaveFile.Click += new System.Windows.RoutedEventHandler(this.btnStartCurrentPhotoConvert_Click);
            return;
            case 51:
            this.gridSplitView = ((System.Windows.Controls.Grid)(target));
            this.gridSplitView.SizeChanged += new System.Windows.SizeChangedEventHandler(this.gridSplitView_SizeChanged);
            return;
            case 52:
            this.scrollSplitOriginal = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 53:
            this.imgSplitOriginal = ((System.Windows.Controls.Image)(target));
            this.imgSplitOriginal.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.imgSplitOriginal_MouseLeftButtonDown);
            this.imgSplitOriginal.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.imgSplitOriginal_MouseLeftButtonUp);
            this.imgSplitOriginal.MouseMove += new System.Windows.Input.MouseEventHandler(this.imgSplitOriginal_MouseMove);
            this.imgSplitOriginal.SizeChanged += new System.Windows.SizeChangedEventHandler(this.imgSplitOriginal_SizeChanged);
            return;
            case 54:
            this.txt_Original = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 55:
            this.scrollSplitPreview = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 56:
            this.imgSplitPreview = ((System.Windows.Controls.Image)(target));
            this.imgSplitPreview.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.imgSplitPreview_MouseLeftButtonDown);
            this.imgSplitPreview.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.imgSplitPreview_MouseLeftButtonUp);
            this.imgSplitPreview.MouseMove += new System.Windows.Input.MouseEventHandler(this.imgSplitPreview_MouseMove);
            this.imgSplitPreview.SizeChanged += new System.Windows.SizeChangedEventHandler(this.imgSplitPreview_SizeChanged);
            return;
            case 57:
            this.txt_Preview = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 58:
            this.button_SplitViewSlider = ((System.Windows.Controls.Button)(target));
            this.button_SplitViewSlider.MouseMove += new System.Windows.Input.MouseEventHandler(this.button_SplitViewSlider_MouseMove);
            this.button_SplitViewSlider.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.button_SplitViewSlider_PreviewMouseMove);
            return;
            case 59:
            this.gridWorking = ((System.Windows.Controls.Grid)(target));
            return;
            case 60:
            this.stackEdit = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 61:
            this.btnEditRotateLeft = ((System.Windows.Controls.Button)(target));
            this.btnEditRotateLeft.Click += new System.Windows.RoutedEventHandler(this.btnEditRotateLeft_Click);
            return;
            case 62:
            this.btnEditRotateRight = ((System.Windows.Controls.Button)(target));
            this.btnEditRotateRight.Click += new System.Windows.RoutedEventHandler(this.btnEditRotateRight_Click);
            return;
            case 63:
            this.btnEditUseForAll = ((System.Windows.Controls.Button)(target));
            this.btnEditUseForAll.Click += new System.Windows.RoutedEventHandler(this.btnEditUseForAll_Click);
            return;
            case 64:
            this.btnEditBack = ((System.Windows.Controls.Button)(target));
            this.btnEditBack.Click += new System.Windows.RoutedEventHandler(this.btnEditBack_Click);
            return;
            case 65:
            this.btnEditNext = ((System.Windows.Controls.Button)(target));
            this.btnEditNext.Click += new System.Windows.RoutedEventHandler(this.btnEditNext_Click);
            return;
            case 66:
            this.stackSingleEnhance = ((System.Windows.Controls.Grid)(target));
            return;
            case 67:
            this.checkEnhanceSingle = ((System.Windows.Controls.CheckBox)(target));
            this.checkEnhanceSingle.Checked += new System.Windows.RoutedEventHandler(this.checkEnhanceSingle_Checked);
            this.checkEnhanceSingle.Unchecked += new System.Windows.RoutedEventHandler(this.checkEnhanceSingle_Unchecked);
            return;
            case 68:
            this.stackEnhanceSingle = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 69:
            this.checkAutoColorSingle = ((System.Windows.Controls.CheckBox)(target));
            this.checkAutoColorSingle.Checked += new System.Windows.RoutedEventHandler(this.checkAutoColorSingle_Checked);
            this.checkAutoColorSingle.Unchecked += new System.Windows.RoutedEventHandler(this.checkAutoColorSingle_Unchecked);
            return;
            case 70:
            this.qualitySliderSingle = ((System.Windows.Controls.Slider)(target));
            this.qualitySliderSingle.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.qualitySliderSingle_ValueChanged);
            this.qualitySliderSingle.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.qualitySliderSingle_PreviewMouseLeftButtonUp);
            return;
            case 71:
            this.gridListview = ((System.Windows.Controls.Grid)(target));
            this.gridListview.SizeChanged += new System.Windows.SizeChangedEventHandler(this.gridListview_SizeChanged);
            return;
            case 72:
            this.txtTabList = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 73:
            this.btnOpenPhoto = ((System.Windows.Controls.Button)(target));
            this.btnOpenPhoto.Click += new System.Windows.RoutedEventHandler(this.btnOpenPhoto_Click);
            return;
            case 74:
            this.btnOpenCamera = ((System.Windows.Controls.Button)(target));
            this.btnOpenCamera.Click += new System.Windows.RoutedEventHandler(this.btnOpenCamera_Click);
            return;
            case 75:
            this.btnOpenFolder = ((System.Windows.Controls.Button)(target));
            this.btnOpenFolder.Click += new System.Windows.RoutedEventHandler(this.btnOpenFolder_Click);
            return;
            case 76:
            this.checkSubFolder = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 77:
            this.btnShowListView = ((System.Windows.Controls.Button)(target));
            this.btnShowListView.Click += new System.Windows.RoutedEventHandler(this.btnShowListView_Click);
            return;
            case 78:
            this.btnShowImageView = ((System.Windows.Controls.Button)(target));
            this.btnShowImageView.Click += new System.Windows.RoutedEventHandler(this.btnShowImageView_Click);
            return;
            case 79:
            this.listViewPhoto = ((System.Windows.Controls.ListView)(target));
            this.listViewPhoto.Drop += new System.Windows.DragEventHandler(this.listViewPhotoFiles_Drop);
            this.listViewPhoto.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.listViewPhoto_PreviewMouseLeftButtonUp);
            this.listViewPhoto.KeyDown += new System.Windows.Input.KeyEventHandler(this.listViewPhoto_KeyDown);
            this.listViewPhoto.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.listViewPhoto_SelectionChanged);
            return;
            case 80:
            this.lvCheckColumn = ((System.Windows.Controls.GridViewColumn)(target));
            return;
            case 81:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuPhotoInformation_Click);
            return;
            case 82:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuOpenPath_Click);
            return;
            case 83:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuCheckItem_Click);
            return;
            case 84:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuUncheckItem_Click);
            return;
            case 85:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuCheckAll_Click);
            return;
            case 86:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuUncheckAll_Click);
            return;
            case 87:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuDeleteItem_Click);
            return;
            case 88:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuDeleteAll_Click);
            return;
            case 89:
            this.imgViewPhoto = ((System.Windows.Controls.ListBox)(target));
            this.imgViewPhoto.KeyDown += new System.Windows.Input.KeyEventHandler(this.imgViewPhoto_KeyDown);
            this.imgViewPhoto.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.imgViewPhoto_PreviewMouseLeftButtonUp);
            this.imgViewPhoto.Drop += new System.Windows.DragEventHandler(this.imgViewPhoto_Drop);
            this.imgViewPhoto.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.imgViewPhoto_SelectionChanged);
            return;
            case 90:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuPhotoInformation_Click);
            return;
            case 91:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuOpenPath_Click);
            return;
            case 92:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuCheckItem_Click);
            return;
            case 93:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuUncheckItem_Click);
            return;
            case 94:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuCheckAll_Click);
            return;
            case 95:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuUncheckAll_Click);
            return;
            case 96:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuDeleteItem_Click);
            return;
            case 97:
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.menuDeleteAll_Click);
            return;
            case 98:
            this.txtTabImageCount = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 99:
            this.grid_OutputSettings = ((System.Windows.Controls.Grid)(target));
            return;
            case 100:
            this.txtTabOutput = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 101:
            this.txtTabOutputSize = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 102:
            this.btnOpenPhoto_Copy = ((System.Windows.Controls.Button)(target));
            return;
            case 103:
            this.btnOpenPhoto_Copy1 = ((System.Windows.Controls.Button)(target));
            return;
            case 104:
            this.btnOpenPhoto_Copy2 = ((System.Windows.Controls.Button)(target));
            return;
            case 105:
            this.btnOpenPhoto_Copy3 = ((System.Windows.Controls.Button)(target));
            return;
            case 106:
            this.btnOpenPhoto_Copy4 = ((System.Windows.Controls.Button)(target));
            return;
            case 107:
            this.settingsPanel = ((System.Windows.Controls.WrapPanel)(target));
            return;
            case 108:
            this.stackOutput = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 109:
            this.comboOutput = ((System.Windows.Controls.ComboBox)(target));
            this.comboOutput.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comboOutput_SelectionChanged);
            return;
            case 110:
            this.stackFormat = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 111:
            this.comboFormat = ((System.Windows.Controls.ComboBox)(target));
            this.comboFormat.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comboFormat_SelectionChanged);
            return;
            case 112:
            this.stackJpegQuality = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 113:
            this.jpegQualitySlider = ((System.Windows.Controls.Slider)(target));
            return;
            case 114:
            this.stackDisplaySize = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 115:
            this.comboSize = ((System.Windows.Controls.ComboBox)(target));
            this.comboSize.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comboSize_SelectionChanged);
            return;
            case 116:
            this.btnAddResolution = ((System.Windows.Controls.Button)(target));
            this.btnAddResolution.Click += new System.Windows.RoutedEventHandler(this.btnAddResolution_Click);
            return;
            case 117:
            this.btnDelResolution = ((System.Windows.Controls.Button)(target));
            this.btnDelResolution.Click += new System.Windows.RoutedEventHandler(this.btnDelResolution_Click);
            return;
            case 118:
            this.stackScaling = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 119:
            this.comboScaling = ((System.Windows.Controls.ComboBox)(target));
            this.comboScaling.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comboScaling_SelectionChanged);
            return;
            case 120:
            this.checkChangeDisplaysize = ((System.Windows.Controls.CheckBox)(target));
            this.checkChangeDisplaysize.Checked += new System.Windows.RoutedEventHandler(this.checkChangeDisplaysize_Checked);
            this.checkChangeDisplaysize.Unchecked += new System.Windows.RoutedEventHandler(this.checkChangeDisplaysize_Unchecked);
            return;
            case 121:
            this.stackFitImage = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 122:
            this.radioBlackBorder = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 123:
            this.radioCutBorder = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 124:
            this.radioStretchBorder = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 125:
            this.checkEnhance = ((System.Windows.Controls.CheckBox)(target));
            this.checkEnhance.Checked += new System.Windows.RoutedEventHandler(this.checkEnhance_Checked);
            this.checkEnhance.Unchecked += new System.Windows.RoutedEventHandler(this.checkEnhance_Unchecked);
            return;
            case 126:
            this.stackEnhance = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 127:
            this.checkAutoOptimize = ((System.Windows.Controls.CheckBox)(target));
            this.checkAutoOptimize.Checked += new System.Windows.RoutedEventHandler(this.checkAutoOptimize_Checked);
            this.checkAutoOptimize.Unchecked += new System.Windows.RoutedEventHandler(this.checkAutoOptimize_Unchecked);
            return;
            case 128:
            this.rectHideOptimize = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 129:
            this.txtTabOptimize = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 130:
            this.btnStartPhotoConvert = ((System.Windows.Controls.Button)(target));
            this.btnStartPhotoConvert.Click += new System.Windows.RoutedEventHandler(this.btnStartPhotoConvert_Click);
            return;
            case 131:
            this.btnTargetPath = ((System.Windows.Controls.Button)(target));
            this.btnTargetPath.Click += new System.Windows.RoutedEventHandler(this.btnTargetPath_Click);
            return;
            case 132:
            this.TextboxConvertPath = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 133:
            this.rect_DisableGui = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 134:
            this.border_Convert = ((System.Windows.Controls.Border)(target));
            return;
            case 135:
            this.gridConvert = ((System.Windows.Controls.Grid)(target));
            return;
            case 136:
            this.txtInfoFile = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 137:
            this.txtInfoOutput = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 138:
            this.txtInfoFormat = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 139:
            this.txtInfoResolution = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 140:
            this.txtInfoQuality = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 141:
            this.progConvertCurrent = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 142:
            this.progConvertAll = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 143:
            this.txtConvertAll = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 144:
            this.txtConvertStatus = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 145:
            this.btnOpenOutputPath = ((System.Windows.Controls.Button)(target));
            this.btnOpenOutputPath.Click += new System.Windows.RoutedEventHandler(this.btnOpenOutputPath_Click);
            return;
            case 146:
            this.btnCancelConvert = ((System.Windows.Controls.Button)(target));
            this.btnCancelConvert.Click += new System.Windows.RoutedEventHandler(this.btnCancelConvert_Click);
            return;
            case 147:
            this.btnConvertDone = ((System.Windows.Controls.Button)(target));
            this.btnConvertDone.Click += new System.Windows.RoutedEventHandler(this.btnConvertDone_Click);
            return;
            case 148:
            this.checkBoxShutdown = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 149:
            this.grid_OptimizationSlider = ((System.Windows.Controls.Grid)(target));
            return;
            case 150:
            this.stackManuelEnhance = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 151:
            this.qualitySlider = ((System.Windows.Controls.Slider)(target));
            this.qualitySlider.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.qualitySlider_PreviewMouseLeftButtonUp);
            this.qualitySlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.qualitySlider_ValueChanged);
            this.qualitySlider.KeyUp += new System.Windows.Input.KeyEventHandler(this.qualitySlider_KeyUp);
            return;
            case 152:
            this.checkAutoColor = ((System.Windows.Controls.CheckBox)(target));
            this.checkAutoColor.Checked += new System.Windows.RoutedEventHandler(this.checkAutoColor_Checked);
            this.checkAutoColor.Unchecked += new System.Windows.RoutedEventHandler(this.checkAutoColor_Unchecked);
            return;
            case 153:
            this.button_GlobalSaveFile = ((System.Windows.Controls.Button)(target));
            this.button_GlobalSaveFile.Click += new System.Windows.RoutedEventHandler(this.btnStartCurrentPhotoConvert_Click);
            return;
            case 154:
            this.image_SaveFileButton = ((System.Windows.Controls.Image)(target));
            return;
            case 155:
            this.button_GlobalOpenFile = ((System.Windows.Controls.Button)(target));
            this.button_GlobalOpenFile.Click += new System.Windows.RoutedEventHandler(this.btnOpenPhoto_Click);
            return;
            case 156:
            this.image_OpenFileButton = ((System.Windows.Controls.Image)(target));
            return;
            case 157:
            this.grid_RotateButtons = ((System.Windows.Controls.Grid)(target));
            return;
            case 158:
            this.stackManuelEnhance1 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 159:
            this.btn_RotateLeft = ((System.Windows.Controls.Button)(target));
            this.btn_RotateLeft.Click += new System.Windows.RoutedEventHandler(this.btn_RotateLeft_Click);
            return;
            case 160:
            this.btn_RotateRight = ((System.Windows.Controls.Button)(target));
            this.btn_RotateRight.Click += new System.Windows.RoutedEventHandler(this.btn_RotateRight_Click);
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
