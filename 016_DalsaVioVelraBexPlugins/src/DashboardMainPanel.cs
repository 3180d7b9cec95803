using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Threading;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring.Dashboard;
using DalsaVio.VelraBex.Settings;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Plugins
{
    /// \if EnglishDoc
    /// \ingroup PDP_GUI_LANDING_PAGE
    /// \brief GUI of the landing page.
    /// \details This class is a layout container that also shows the various
    /// Dashboard elements such as charts and the status information table.
    /// There two levels of “layout”:\n
    /// <ul>
    /// <li>\b vertical/horizontal splitter that allows to manage the proportion
    /// of the landing page displayed between Dashboard elements and Dashboard
    /// options.</li>
    /// <li>\b internal layouts of these two regions.
    /// </ul>
    /// \par
    /// The behavior of Dashboard items is saved between two connections of the
    /// administration console and loaded once a connection is established.\n
    /// Each Dashboard elements can be pinned out in a separate window. Dragging
    /// and dropping elements from one zone to another allows to change the
    /// internal layout of the landing page. The layout of Dashboard elements
    /// only impact its internal layout (they cannot be swapped).
    /// \par
    /// Hovering over a Dashboard element highlights its representation in all
    /// other Dashboard elements.
    /// \par
    /// The user can use a set of options to tune the version of Dashboard it
    /// desires, these options are available in the properties located on the
    /// right of the landing page, these properties allow to tune: graphe count
    /// on specific chart, charts scales and/or various filters.
    /// \else
    /// \ingroup PDP_GUI_LANDING_PAGE
    /// \brief IHM de la page d'accueil.
    /// \details Cette classe est un container “de layout” qui affiche les
    /// différents éléments composants le dashboard comme les graphiques, tables
    /// d’informations sur les agents,…\n
    /// Il y a ainsi 2 niveaux de “layout” :
    /// <ul>
    /// <li>Un splitter vertical/horizontal permettant de gérer la répartition
    /// entre la zone où sont affichés les éléments du dashboard et la zone où
    /// sont affichés les propriétés des éléments du dashboard</li>
    /// <li>Un layout de ces 2 zones.</li>
    /// </ul>
    /// \par
    /// Le positionnement des éléments est sauvegardé entre 2 connexions au
    /// central et correctement initialisé lors des connexions successives.
    /// \n
    /// Chaque élément du dashboard peut être “pinné” à part de la fenêtre
    /// principale. Un drag & drop entre les éléments affichés permet de changer
    /// leur position (la gestion de l’interface).
    /// \par
    /// En passant la souris sur une légende, tous les éléments identiques dans
    /// les graphiques ou table d’informations sont surlignés.
    /// \par
    /// L’utilisateur peut utiliser un ensemble d’options permettant de
    /// sélectionner une version voulue de dashboard. Ces options sont
    /// disponibles dans la zone de propriétés située à droite du onglet
    /// “Dashboard”. En jouant sur ces options, l'utilisateur peut changer le
    /// nombre d’éléments affichés sur un graphique précis, les échelles des
    /// graphiques, définir quelques filtres…
    /// \endif
    ///
    [ToolboxItem(false)]
    public class DashboardMainPanel : SkyUserControl
    {
        #region Members

        // Components
        private System.ComponentModel.IContainer components;

        private PropertyGridView _PropertyGridView;

        private System.Windows.Forms.Timer _Timer;

        private Button _AgentStatusPinOutButton;

        private Button _MostEventsPinOutButton;

        private Button _LastEventsPinOutButton;

        private Button _LastDaysPinOutButton;

        private Button _LegendPinOutButton;

        private Panel _LegendPanel;

        private ToolBarEx _DashboardToolBar;

        private ToolBarExButton _ToolBarExRefreshButton;

        private SplitContainer _MainSplitPanel;

        private TableLayoutPanel tlpTwoLinesPanel;

        private TableLayoutPanel tlpBottomPanel;

        private Panel _LastDaysPanel;

        private Panel _MostEventPanel;

        private TableLayoutPanel tlpTopPanel;

        private Panel _AgentStatusPanel;

        private Panel _LastEventsPanel;

        private TableLayoutPanel _RightSideTablePanel;

        /// \if EnglishDoc
        /// \brief Chart presenting the agents generating most events.
        /// \else
        /// brief Graphe présentant les agents ayant générés le plus d'events.
        /// \endif
        ///
        private volatile System.Windows.Forms.DataVisualization.Charting.Chart _MostEventsChart;

        ///
        /// \if EnglishDoc
        /// \brief Chart presenting the last events.
        /// \else
        /// \brief Graphe présentant les derniers events.
        /// \endif
        ///
        private volatile System.Windows.Forms.DataVisualization.Charting.Chart _LastEventsChart;

        ///
        /// \if EnglishDoc
        /// \brief Chart presenting the events of the last days.
        /// \else
        /// \brief Graphe présentant les évènements des derniers jours.
        /// \endif
        ///
        private volatile System.Windows.Forms.DataVisualization.Charting.Chart _LastDaysChart;

        ///
        /// \if EnglishDoc
        /// \brief Chart presenting the common legend.
        /// \else
        /// \brief Graphe présentant la légende des différents
        /// événements (couleurs).
        /// \endif
        ///
        private volatile System.Windows.Forms.DataVisualization.Charting.Chart _DashboardCommonLegend;

        ///
        /// \if EnglishDoc
        /// \brief Chart presenting the pie chart of agents status.
        /// \else
        /// \brief Camembert du status des agents.
        /// \endif
        ///
        private volatile System.Windows.Forms.DataVisualization.Charting.Chart _AgentStatusChart;

        ///
        /// \if EnglishDoc
        /// \brief Global mutex for charts update.
        /// \else
        /// \brief Mutex global lié à la mise à jour des graphiques.
        /// \endif
        ///
        private volatile object _UpdateMutex;

        ///
        /// \if EnglishDoc
        /// \brief Current dashboard settings used by the application.
        /// \else
        /// \brief Configuration courante du dashboard utilisée par
        /// l'application.
        /// \endif
        ///
        private volatile DashboardConfiguration _DashboardConfiguration;

        /// \if EnglishDoc
        /// \brief Set of pop up created for the detachment/restoration of
        /// dashboard elements.
        /// \else
        /// \brief Ensemble de pop up créées pour la gestion du détachement/
        /// restauration des éléments du dashboard.
        /// \endif
        ///
        private List<DashboardSingleChartWindows> _PinnedOutWindows;

        ///
        /// \if EnglishDoc
        /// \brief Copy of the label which mouse cursor is hovering, this
        /// copy is used by items which must change appearance once an element
        /// from a chart is hatched.
        /// \else
        /// \brief Label sur lequel la souris est positionnée et dont la valeur
        /// est propagée aux éléments dont l’apparence est modifiée lorsqu’un
        /// élément d’un graphehaching.
        /// \endif
        ///
        private string _HatchName;

        ///
        /// \if EnglishDoc
        /// \brief Dashboard Charts helping dictionary is used to detach/attach
        /// charts from/to the main window panel, it is only aware the
        /// relationship between the charts and the attribute of panning
        /// status.
        /// \par
        /// This dictionary allows to associate the Chart to its matching
        /// value/type:
        /// \li _StatusChart             - Agent status.
        /// \li _LastEventsChart         - Last events status
        /// \li _MostEventsChart         - Agent generating most events status.
        /// \li _LastDaysChart           - Events of the previous last days.
        /// \li _ChartLegend             - Charts Common legend.
        /// \else
        /// \brief Dictionnaire d’aide permettant la gestion des détachements et
        /// attachements des graphiques de la fenêtre principale vers des popup
        /// et inversement. C'est ce dictionnaire qui est aussi utilisé pour
        /// stocker les propriétés de chaque élément
        /// du dashboard.
        /// \par
        /// Ce dictionnaire permet d’associer à chaque élément du dashboard
        /// sa valeur/type:\n
        /// \li _StatusChart - Camembert des status des agents.
        /// \li _LastEventsChart - Derniers événements.
        /// \li _MostEventsChart - Agents générant le plus d’événements.
        /// \li _LastDaysChart - Événements des derniers jours.
        /// \li _ChartLegend - Légende des graphiques.
        /// \endif
        ///
        private Dictionary<DashboardConfiguration.ChartType, Chart> _Charts;

        ///
        /// \if EnglishDoc
        /// \brief Number of unpinned dashboard elements.
        /// \else
        /// \brief Nombre d'éléments du dashboard détachés.
        /// \endif
        ///
        private int _UnpinnedCharts;

        private Dictionary<DashboardConfiguration.ChartType,
            DashboardChartTag> _TagChartList;

        ///
        /// \if EnglishDoc
        /// \brief Threads of charts' update.
        /// \else
        /// \brief Threads de mise à jour des graphiques.
        /// \endif
        ///
        private volatile Thread _UpdateThread;

        ///
        /// \if EnglishDoc
        /// \brief Widget reponsible of dashboard elements positionning.
        /// \else
        /// \brief Element responsable du positionnement dans l'affichage des
        /// éléments du dashboard.
        /// \endif
        ///
        private DashboardLayoutManager _LayoutManager;

        /// \if EnglishDoc
        /// \brief Thread of agent status update.
        /// \else
        /// \brief Thread de mise à jour du status des agents.
        /// \endif
        ///
        private Thread _AgentStatusThread;

        /// \if EnglishDoc
        /// \brief Thread of last events status update.
        /// \else
        /// \brief Thread de mise à jour du status des derniers évènements.
        /// \endif
        ///
        private Thread _LastEventsThread;

        /// \if EnglishDoc
        /// \brief Thread of Agents generating llast events status update.
        /// \else
        /// \brief Thread de mise à jour du status des agents générant les
        /// derniers évènements.
        /// \endif
        ///
        private Thread _MostEventsThread;

        /// \if EnglishDoc
        /// \brief Thread of last days events of the previous x last days.
        /// \else
        /// \brief Thread de mise à jour du status des status des évènements
        /// des X derniers jours.
        /// \endif
        ///
        private Thread _LastDaysThread;

        #endregion Members

        #region General Management Methods

        /// <summary>
        /// Releases the components used by the panel.
        /// </summary>
        /// <param name="disposing">Disposing current Plugin</param>

        protected override void Dispose(bool disposing)
        {
            // Only designer components, the timer here, are released through the container.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the charts, panels and toolbar of the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 =
                new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 =
                new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Title title1 =
                new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 =
                new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.CustomLabel customLabel1 =
                new System.Windows.Forms.DataVisualization.Charting.CustomLabel();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 =
                new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 =
                new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title2 =
                new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea3 =
                new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine1 =
                new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.Legend legend3 =
                new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Title title3 =
                new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.Legend legend4 =
                new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Title title4 =
                new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea4 =
                new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend5 =
                new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series2 =
                new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title5 =
                new System.Windows.Forms.DataVisualization.Charting.Title();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(DashboardMainPanel));
            this._MostEventsChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this._LastEventsChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this._LastDaysChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this._DashboardCommonLegend = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this._AgentStatusChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this._LegendPanel = new System.Windows.Forms.Panel();
            this._LegendPinOutButton = new System.Windows.Forms.Button();
            this._LastDaysPinOutButton = new System.Windows.Forms.Button();
            this._LastEventsPinOutButton = new System.Windows.Forms.Button();
            this._MostEventsPinOutButton = new System.Windows.Forms.Button();
            this._AgentStatusPinOutButton = new System.Windows.Forms.Button();
            this._MainSplitPanel = new System.Windows.Forms.SplitContainer();
            this.tlpTwoLinesPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tlpBottomPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LastDaysPanel = new System.Windows.Forms.Panel();
            this._MostEventPanel = new System.Windows.Forms.Panel();
            this.tlpTopPanel = new System.Windows.Forms.TableLayoutPanel();
            this._AgentStatusPanel = new System.Windows.Forms.Panel();
            this._LastEventsPanel = new System.Windows.Forms.Panel();
            this._RightSideTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this._PropertyGridView = new DalsaVio._Controls.PropertyGridView();
            this._Timer = new System.Windows.Forms.Timer(this.components);
            this._DashboardToolBar = new DalsaVio._Controls.ToolBarEx();
            this._ToolBarExRefreshButton = new DalsaVio._Controls.ToolBarExButton();
            ((System.ComponentModel.ISupportInitialize)(this._MostEventsChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._LastEventsChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._LastDaysChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._DashboardCommonLegend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._AgentStatusChart)).BeginInit();
            this._LegendPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._MainSplitPanel)).BeginInit();
            this._MainSplitPanel.Panel1.SuspendLayout();
            this._MainSplitPanel.Panel2.SuspendLayout();
            this._MainSplitPanel.SuspendLayout();
            this.tlpTwoLinesPanel.SuspendLayout();
            this.tlpBottomPanel.SuspendLayout();
            this._LastDaysPanel.SuspendLayout();
            this._MostEventPanel.SuspendLayout();
            this.tlpTopPanel.SuspendLayout();
            this._AgentStatusPanel.SuspendLayout();
            this._LastEventsPanel.SuspendLayout();
            this._RightSideTablePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._PropertyGridView)).BeginInit();
            this.SuspendLayout();
            //
            // _MostEventsChart
            //
            this._MostEventsChart.AccessibleDescription = "Agents générant le plus d’évènements";
            this._MostEventsChart.AccessibleName = "AgentsByEventsNumber";
            this._MostEventsChart.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
            this._MostEventsChart.AllowDrop = true;
            this._MostEventsChart.BorderlineColor = DalsaVio._Controls.Drawing.Colors.ControlDark;
            this._MostEventsChart.BorderlineDashStyle =
                System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this._MostEventsChart.BorderSkin.BackColor = System.Drawing.Color.SkyBlue;
            this._MostEventsChart.BorderSkin.BorderWidth = 2;
            this._MostEventsChart.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            chartArea1.AxisX.IsLabelAutoFit = false;
            chartArea1.AxisX.IsMarksNextToAxis = false;
            chartArea1.AxisX.LabelAutoFitMaxFontSize = 8;
            chartArea1.AxisX.LabelAutoFitMinFontSize = 5;
            chartArea1.AxisX.LabelAutoFitStyle =
                System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.IncreaseFont |
                System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.DecreaseFont;
            chartArea1.AxisX.LabelStyle.Angle = 35;
            chartArea1.AxisX.MajorGrid.Enabled = false;
            chartArea1.AxisX.MajorTickMark.Enabled = false;
            chartArea1.AxisX.ScaleBreakStyle.Enabled = true;
            chartArea1.AxisX.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Horizontal;
            chartArea1.AxisX.Title = "agents";
            chartArea1.AxisY.Minimum = 0D;
            chartArea1.AxisY.Title = "EventNumber";
            chartArea1.BackImageAlignment = System.Windows.Forms.DataVisualization.Charting.ChartImageAlignmentStyle.Center;
            chartArea1.BackImageWrapMode = System.Windows.Forms.DataVisualization.Charting.ChartImageWrapMode.Unscaled;
            chartArea1.Name = "_MostEventsChartArea";
            this._MostEventsChart.ChartAreas.Add(chartArea1);
            this._MostEventsChart.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Name = "_MostEventsLegend";
            this._MostEventsChart.Legends.Add(legend1);
            this._MostEventsChart.Location = new System.Drawing.Point(0, 0);
            this._MostEventsChart.MinimumSize = new System.Drawing.Size(50, 50);
            this._MostEventsChart.Name = "_MostEventsChart";
            this._MostEventsChart.Size = new System.Drawing.Size(255, 266);
            this._MostEventsChart.TabIndex = 23;
            this._MostEventsChart.Text = "MostEvents";
            title1.Name = "__dashboard_MostEvents__";
            title1.Text = "Agents générant le plus d'évènements";
            title1.ToolTip = "_MostEventsTitle_Tooltip";
            this._MostEventsChart.Titles.Add(title1);
            this._MostEventsChart.DragDrop +=
                new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this._MostEventsChart.DragOver +=
                new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            this._MostEventsChart.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.OnChart_Click);
            this._MostEventsChart.MouseMove +=
                new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            //
            // _LastEventsChart
            //
            this._LastEventsChart.AccessibleDescription = "X derniers évènements";
            this._LastEventsChart.AccessibleName = "LastEvents";
            this._LastEventsChart.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
            this._LastEventsChart.AllowDrop = true;
            this._LastEventsChart.BorderlineColor = DalsaVio._Controls.Drawing.Colors.ControlDark;
            this._LastEventsChart.BorderlineDashStyle =
                System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this._LastEventsChart.BorderSkin.BackColor = System.Drawing.Color.SkyBlue;
            this._LastEventsChart.BorderSkin.BackImageTransparentColor =
                System.Drawing.Color.Transparent;
            this._LastEventsChart.BorderSkin.BackSecondaryColor = System.Drawing.Color.Transparent;
            this._LastEventsChart.BorderSkin.BorderDashStyle =
                System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this._LastEventsChart.BorderSkin.BorderWidth = 2;
            this._LastEventsChart.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            chartArea2.Area3DStyle.PointDepth = 2;
            chartArea2.AxisX.CustomLabels.Add(customLabel1);
            chartArea2.AxisX.IsMarksNextToAxis = false;
            chartArea2.AxisX.MajorGrid.Enabled = false;
            chartArea2.AxisX.MajorTickMark.Enabled = false;
            chartArea2.AxisX.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Horizontal;
            chartArea2.AxisX.Title = "Events";
            chartArea2.AxisY.Title = "EventNumber";
            chartArea2.BackImageAlignment = System.Windows.Forms.DataVisualization.Charting.ChartImageAlignmentStyle.Center;
            chartArea2.BackImageWrapMode = System.Windows.Forms.DataVisualization.Charting.ChartImageWrapMode.Unscaled;
            chartArea2.Name = "_LastEventsChartArea";
            this._LastEventsChart.ChartAreas.Add(chartArea2);
            this._LastEventsChart.Dock = System.Windows.Forms.DockStyle.Fill;
            legend2.Name = "_LastEventsLegend";
            this._LastEventsChart.Legends.Add(legend2);
            this._LastEventsChart.Location = new System.Drawing.Point(0, 0);
            this._LastEventsChart.Margin = new System.Windows.Forms.Padding(3, 10, 10, 3);
            this._LastEventsChart.MinimumSize = new System.Drawing.Size(50, 50);
            this._LastEventsChart.Name = "_LastEventsChart";
            series1.ChartArea = "_LastEventsChartArea";
            series1.IsVisibleInLegend = false;
            series1.Legend = "_LastEventsLegend";
            series1.Name = "_LastEventSeries";
            this._LastEventsChart.Series.Add(series1);
            this._LastEventsChart.Size = new System.Drawing.Size(255, 265);
            this._LastEventsChart.TabIndex = 21;
            this._LastEventsChart.Text = "X derniers évènements";
            title2.Name = "_LastEventTitle__";
            title2.Text = "X derniers évènements";
            title2.ToolTip = "_LastEventTitle_Tooltip";
            this._LastEventsChart.Titles.Add(title2);
            this._LastEventsChart.DragDrop +=
                new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this._LastEventsChart.DragOver +=
                new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            this._LastEventsChart.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.OnChart_Click);
            this._LastEventsChart.MouseMove +=
                new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            //
            // _LastDaysChart
            //
            this._LastDaysChart.AccessibleDescription = "Evènement ces X derniers jours";
            this._LastDaysChart.AccessibleName = "LastDaysEvents";
            this._LastDaysChart.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
            this._LastDaysChart.AllowDrop = true;
            this._LastDaysChart.BorderlineColor = DalsaVio._Controls.Drawing.Colors.ControlDark;
            this._LastDaysChart.BorderlineDashStyle =
                System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this._LastDaysChart.BorderSkin.BackColor = System.Drawing.Color.SkyBlue;
            this._LastDaysChart.BorderSkin.BorderWidth = 2;
            this._LastDaysChart.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            chartArea3.Area3DStyle.Inclination = 10;
            chartArea3.Area3DStyle.Rotation = 45;
            chartArea3.AxisX.Crossing = -1.7976931348623157E+308D;
            chartArea3.AxisX.IntervalAutoMode =
                System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea3.AxisX.IntervalOffsetType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            chartArea3.AxisX.IntervalType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            chartArea3.AxisX.IsStartedFromZero = false;
            chartArea3.AxisX.LabelStyle.Interval = 1D;
            chartArea3.AxisX.LabelStyle.IntervalOffset = 1D;
            chartArea3.AxisX.LabelStyle.IntervalOffsetType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            chartArea3.AxisX.LabelStyle.IntervalType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            chartArea3.AxisX.MajorGrid.Interval = 1D;
            chartArea3.AxisX.MajorGrid.IntervalOffset = 1D;
            chartArea3.AxisX.MajorGrid.IntervalOffsetType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            chartArea3.AxisX.MajorGrid.IntervalType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            chartArea3.AxisX.MajorGrid.LineColor = System.Drawing.Color.Transparent;
            chartArea3.AxisX.MajorTickMark.Interval = 1D;
            chartArea3.AxisX.MajorTickMark.IntervalOffset = 1D;
            chartArea3.AxisX.MajorTickMark.IntervalOffsetType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            chartArea3.AxisX.MajorTickMark.IntervalType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            chartArea3.AxisX.MajorTickMark.TickMarkStyle =
                System.Windows.Forms.DataVisualization.Charting.TickMarkStyle.AcrossAxis;
            stripLine1.BackColor = System.Drawing.Color.Gainsboro;
            stripLine1.Interval = 2D;
            stripLine1.IntervalOffset = -0.5D;
            stripLine1.IntervalOffsetType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            stripLine1.IntervalType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            stripLine1.StripWidth = 1D;
            stripLine1.StripWidthType =
                System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            chartArea3.AxisX.StripLines.Add(stripLine1);
            chartArea3.AxisX.Title = "Date";
            chartArea3.AxisX2.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.False;
            chartArea3.AxisY.Title = "EventNumber";
            chartArea3.AxisY2.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.False;
            chartArea3.BackImageAlignment = System.Windows.Forms.DataVisualization.Charting.ChartImageAlignmentStyle.Center;
            chartArea3.BackImageWrapMode = System.Windows.Forms.DataVisualization.Charting.ChartImageWrapMode.Unscaled;
            chartArea3.Name = "_LastDaysChartArea";
            this._LastDaysChart.ChartAreas.Add(chartArea3);
            this._LastDaysChart.Dock = System.Windows.Forms.DockStyle.Fill;
            legend3.Name = "_LastDaysLegend";
            this._LastDaysChart.Legends.Add(legend3);
            this._LastDaysChart.Location = new System.Drawing.Point(0, 0);
            this._LastDaysChart.Margin = new System.Windows.Forms.Padding(3, 3, 10, 10);
            this._LastDaysChart.MinimumSize = new System.Drawing.Size(50, 50);
            this._LastDaysChart.Name = "_LastDaysChart";
            this._LastDaysChart.Size = new System.Drawing.Size(255, 266);
            this._LastDaysChart.TabIndex = 22;
            this._LastDaysChart.Text = "LastDaysEvents";
            title3.Name = "_LastDaysTitle__";
            title3.Text = "Evènements ces X derniers jours";
            title3.ToolTip = "_LastDaysTitle_Tooltip";
            this._LastDaysChart.Titles.Add(title3);
            this._LastDaysChart.DragDrop +=
                new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this._LastDaysChart.DragOver +=
                new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            this._LastDaysChart.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.OnChart_Click);
            this._LastDaysChart.MouseMove +=
                new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            //
            // _DashboardCommonLegend
            //
            this._DashboardCommonLegend.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
            this._DashboardCommonLegend.BorderlineColor = DalsaVio._Controls.Drawing.Colors.ControlDark;
            this._DashboardCommonLegend.BorderlineDashStyle =
                System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this._DashboardCommonLegend.BorderSkin.BackColor = System.Drawing.Color.SkyBlue;
            this._DashboardCommonLegend.BorderSkin.BackImageTransparentColor =
                System.Drawing.Color.Transparent;
            this._DashboardCommonLegend.BorderSkin.BackSecondaryColor = System.Drawing.Color.Transparent;
            this._DashboardCommonLegend.BorderSkin.BorderWidth = 2;
            this._DashboardCommonLegend.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            this._DashboardCommonLegend.Dock = System.Windows.Forms.DockStyle.Top;
            legend4.Alignment = System.Drawing.StringAlignment.Center;
            legend4.BorderColor = System.Drawing.Color.Black;
            legend4.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.NotSet;
            legend4.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Top;
            legend4.HeaderSeparator = System.Windows.Forms.DataVisualization.Charting.LegendSeparatorStyle.DoubleLine;
            legend4.IsDockedInsideChartArea = false;
            legend4.IsEquallySpacedItems = true;
            legend4.MaximumAutoSize = 99F;
            legend4.Name = "_dashboard_Events_Legend__";
            legend4.Title = "Event";
            this._DashboardCommonLegend.Legends.Add(legend4);
            this._DashboardCommonLegend.Location = new System.Drawing.Point(0, 0);
            this._DashboardCommonLegend.MinimumSize = new System.Drawing.Size(50, 50);
            this._DashboardCommonLegend.Name = "_DashboardCommonLegend";
            this._DashboardCommonLegend.Size = new System.Drawing.Size(415, 263);
            this._DashboardCommonLegend.TabIndex = 18;
            this._DashboardCommonLegend.Text = "Legend";
            title4.Name = "_DashboardCommonLegendTitle";
            title4.Text = "Légende";
            title4.ToolTip = "_DashboardCommonLegendTitle_Tooltip";
            title4.Visible = false;
            this._DashboardCommonLegend.Titles.Add(title4);
            this._DashboardCommonLegend.MouseMove +=
                new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            //
            // _AgentStatusChart
            //
            this._AgentStatusChart.AccessibleDescription = "Status des agents";
            this._AgentStatusChart.AccessibleName = "AgentStatus";
            this._AgentStatusChart.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
            this._AgentStatusChart.AllowDrop = true;
            this._AgentStatusChart.BackImageTransparentColor = System.Drawing.Color.White;
            this._AgentStatusChart.BackSecondaryColor = System.Drawing.Color.Transparent;
            this._AgentStatusChart.BorderlineColor = DalsaVio._Controls.Drawing.Colors.ControlDark;
            this._AgentStatusChart.BorderlineDashStyle =
                System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this._AgentStatusChart.BorderSkin.BackColor = System.Drawing.Color.SkyBlue;
            this._AgentStatusChart.BorderSkin.BackImageTransparentColor = System.Drawing.Color.White;
            this._AgentStatusChart.BorderSkin.BackSecondaryColor = System.Drawing.Color.White;
            this._AgentStatusChart.BorderSkin.BorderWidth = 2;
            this._AgentStatusChart.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            chartArea4.Area3DStyle.IsClustered = true;
            chartArea4.BackColor = System.Drawing.Color.White;
            chartArea4.BackImageAlignment = System.Windows.Forms.DataVisualization.Charting.ChartImageAlignmentStyle.Center;
            chartArea4.BackImageWrapMode = System.Windows.Forms.DataVisualization.Charting.ChartImageWrapMode.Unscaled;
            chartArea4.CursorX.IsUserEnabled = true;
            chartArea4.CursorX.IsUserSelectionEnabled = true;
            chartArea4.CursorY.IsUserEnabled = true;
            chartArea4.CursorY.IsUserSelectionEnabled = true;
            chartArea4.Name = "_AgentStatusChartArea";
            this._AgentStatusChart.ChartAreas.Add(chartArea4);
            this._AgentStatusChart.Dock = System.Windows.Forms.DockStyle.Fill;
            legend5.Alignment = System.Drawing.StringAlignment.Center;
            legend5.DockedToChartArea = "_AgentStatusChartArea";
            legend5.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
            legend5.IsDockedInsideChartArea = false;
            legend5.IsEquallySpacedItems = true;
            legend5.Name = "_AgentStatusLegend";
            this._AgentStatusChart.Legends.Add(legend5);
            this._AgentStatusChart.Location = new System.Drawing.Point(0, 0);
            this._AgentStatusChart.MinimumSize = new System.Drawing.Size(50, 50);
            this._AgentStatusChart.Name = "_AgentStatusChart";
            series2.ChartArea = "_AgentStatusChartArea";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Pie;
            series2.CustomProperties = "CollectedSliceExploded=True, CollectedThresholdUsePercent=False";
            series2.IsVisibleInLegend = false;
            series2.Legend = "_AgentStatusLegend";
            series2.Name = "_AgentSatusSerie";
            this._AgentStatusChart.Series.Add(series2);
            this._AgentStatusChart.Size = new System.Drawing.Size(255, 265);
            this._AgentStatusChart.TabIndex = 20;
            this._AgentStatusChart.Text = "Status des agents";
            title5.Name = "__dashboard_AgentStatus__";
            title5.Text = "Status des agents";
            title5.ToolTip = "_AgentStatusTitle_Tooltip";
            this._AgentStatusChart.Titles.Add(title5);
            this._AgentStatusChart.DragDrop +=
                new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this._AgentStatusChart.DragOver +=
                new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            this._AgentStatusChart.MouseDown +=
                new System.Windows.Forms.MouseEventHandler(this.OnChart_Click);
            this._AgentStatusChart.MouseMove +=
                new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            //
            // _LegendPanel
            //
            this._LegendPanel.AutoScroll = true;
            this._LegendPanel.Controls.Add(this._LegendPinOutButton);
            this._LegendPanel.Controls.Add(this._DashboardCommonLegend);
            this._LegendPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LegendPanel.Location = new System.Drawing.Point(0, 0);
            this._LegendPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._LegendPanel.Name = "_LegendPanel";
            this._LegendPanel.Size = new System.Drawing.Size(415, 263);
            this._LegendPanel.TabIndex = 29;
            //
            // _LegendPinOutButton
            //
            this._LegendPinOutButton.Anchor =
                ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Right)));
            this._LegendPinOutButton.BackColor = System.Drawing.Color.White;
            this._LegendPinOutButton.BackgroundImage = DalsaVio._Resources.Shared.generic_navigation_window_float;
            this._LegendPinOutButton.BackgroundImageLayout =
                System.Windows.Forms.ImageLayout.Center;
            this._LegendPinOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._LegendPinOutButton.ForeColor = System.Drawing.Color.White;
            this._LegendPinOutButton.Location = new System.Drawing.Point(390, 6);
            this._LegendPinOutButton.Name = "_LegendPinOutButton";
            this._LegendPinOutButton.Size = new System.Drawing.Size(20, 20);
            this._LegendPinOutButton.TabIndex = 28;
            this._LegendPinOutButton.UseVisualStyleBackColor = false;
            this._LegendPinOutButton.Click += new System.EventHandler(this.OnButton_Click);
            //
            // _LastDaysPinOutButton
            //
            this._LastDaysPinOutButton.Anchor =
                ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Right)));
            this._LastDaysPinOutButton.BackColor = System.Drawing.Color.White;
            this._LastDaysPinOutButton.BackgroundImage = DalsaVio._Resources.Shared.generic_navigation_window_float;
            this._LastDaysPinOutButton.BackgroundImageLayout =
                System.Windows.Forms.ImageLayout.Center;
            this._LastDaysPinOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._LastDaysPinOutButton.ForeColor = System.Drawing.Color.White;
            this._LastDaysPinOutButton.Location = new System.Drawing.Point(229, 6);
            this._LastDaysPinOutButton.Name = "_LastDaysPinOutButton";
            this._LastDaysPinOutButton.Size = new System.Drawing.Size(20, 20);
            this._LastDaysPinOutButton.TabIndex = 27;
            this._LastDaysPinOutButton.UseVisualStyleBackColor = false;
            this._LastDaysPinOutButton.Click += new System.EventHandler(this.OnButton_Click);
            //
            // _LastEventsPinOutButton
            //
            this._LastEventsPinOutButton.Anchor =
                ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Right)));
            this._LastEventsPinOutButton.BackColor = System.Drawing.Color.White;
            this._LastEventsPinOutButton.BackgroundImage = DalsaVio._Resources.Shared.generic_navigation_window_float;
            this._LastEventsPinOutButton.BackgroundImageLayout =
                System.Windows.Forms.ImageLayout.Center;
            this._LastEventsPinOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._LastEventsPinOutButton.ForeColor = System.Drawing.Color.White;
            this._LastEventsPinOutButton.Location = new System.Drawing.Point(229, 6);
            this._LastEventsPinOutButton.Name = "_LastEventsPinOutButton";
            this._LastEventsPinOutButton.Size = new System.Drawing.Size(20, 20);
            this._LastEventsPinOutButton.TabIndex = 26;
            this._LastEventsPinOutButton.UseVisualStyleBackColor = false;
            this._LastEventsPinOutButton.Click += new System.EventHandler(this.OnButton_Click);
            //
            // _MostEventsPinOutButton
            //
            this._MostEventsPinOutButton.Anchor =
                ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Right)));
            this._MostEventsPinOutButton.BackColor = System.Drawing.Color.White;
            this._MostEventsPinOutButton.BackgroundImage = DalsaVio._Resources.Shared.generic_navigation_window_float;
            this._MostEventsPinOutButton.BackgroundImageLayout =
                System.Windows.Forms.ImageLayout.Center;
            this._MostEventsPinOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._MostEventsPinOutButton.ForeColor = System.Drawing.Color.White;
            this._MostEventsPinOutButton.Location = new System.Drawing.Point(229, 6);
            this._MostEventsPinOutButton.Name = "_MostEventsPinOutButton";
            this._MostEventsPinOutButton.Size = new System.Drawing.Size(20, 20);
            this._MostEventsPinOutButton.TabIndex = 25;
            this._MostEventsPinOutButton.UseVisualStyleBackColor = false;
            this._MostEventsPinOutButton.Click += new System.EventHandler(this.OnButton_Click);
            //
            // _AgentStatusPinOutButton
            //
            this._AgentStatusPinOutButton.Anchor =
                ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Right)));
            this._AgentStatusPinOutButton.BackColor = System.Drawing.Color.White;
            this._AgentStatusPinOutButton.BackgroundImage = DalsaVio._Resources.Shared.generic_navigation_window_float;
            this._AgentStatusPinOutButton.BackgroundImageLayout =
                System.Windows.Forms.ImageLayout.Center;
            this._AgentStatusPinOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._AgentStatusPinOutButton.ForeColor = System.Drawing.Color.White;
            this._AgentStatusPinOutButton.Location = new System.Drawing.Point(229, 6);
            this._AgentStatusPinOutButton.Name = "_AgentStatusPinOutButton";
            this._AgentStatusPinOutButton.Size = new System.Drawing.Size(20, 20);
            this._AgentStatusPinOutButton.TabIndex = 24;
            this._AgentStatusPinOutButton.UseVisualStyleBackColor = false;
            this._AgentStatusPinOutButton.Click += new System.EventHandler(this.OnButton_Click);
            //
            // _MainSplitPanel
            //
            this._MainSplitPanel.Anchor =
                ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this._MainSplitPanel.Location = new System.Drawing.Point(0, 25);
            this._MainSplitPanel.Name = "_MainSplitPanel";
            //
            // _MainSplitPanel.Panel1
            //
            this._MainSplitPanel.Panel1.Controls.Add(this.tlpTwoLinesPanel);
            this._MainSplitPanel.Panel1.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            //
            // _MainSplitPanel.Panel2
            //
            this._MainSplitPanel.Panel2.Controls.Add(this._RightSideTablePanel);
            this._MainSplitPanel.Panel2.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this._MainSplitPanel.Size = new System.Drawing.Size(933, 539);
            this._MainSplitPanel.SplitterDistance = 514;
            this._MainSplitPanel.TabIndex = 32;
            //
            // tlpTwoLinesPanel
            //
            this.tlpTwoLinesPanel.ColumnCount = 1;
            this.tlpTwoLinesPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTwoLinesPanel.Controls.Add(this.tlpBottomPanel, 0, 2);
            this.tlpTwoLinesPanel.Controls.Add(this.tlpTopPanel, 0, 0);
            this.tlpTwoLinesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTwoLinesPanel.Location = new System.Drawing.Point(0, 4);
            this.tlpTwoLinesPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpTwoLinesPanel.Name = "tlpTwoLinesPanel";
            this.tlpTwoLinesPanel.RowCount = 3;
            this.tlpTwoLinesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTwoLinesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tlpTwoLinesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTwoLinesPanel.Size = new System.Drawing.Size(514, 535);
            this.tlpTwoLinesPanel.TabIndex = 33;
            //
            // tlpBottomPanel
            //
            this.tlpBottomPanel.ColumnCount = 3;
            this.tlpBottomPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpBottomPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tlpBottomPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpBottomPanel.Controls.Add(this._LastDaysPanel, 2, 0);
            this.tlpBottomPanel.Controls.Add(this._MostEventPanel, 0, 0);
            this.tlpBottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpBottomPanel.Location = new System.Drawing.Point(0, 269);
            this.tlpBottomPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpBottomPanel.Name = "tlpBottomPanel";
            this.tlpBottomPanel.RowCount = 1;
            this.tlpBottomPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBottomPanel.Size = new System.Drawing.Size(514, 266);
            this.tlpBottomPanel.TabIndex = 33;
            //
            // _LastDaysPanel
            //
            this._LastDaysPanel.Controls.Add(this._LastDaysPinOutButton);
            this._LastDaysPanel.Controls.Add(this._LastDaysChart);
            this._LastDaysPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LastDaysPanel.Location = new System.Drawing.Point(259, 0);
            this._LastDaysPanel.Margin = new System.Windows.Forms.Padding(0);
            this._LastDaysPanel.Name = "_LastDaysPanel";
            this._LastDaysPanel.Size = new System.Drawing.Size(255, 266);
            this._LastDaysPanel.TabIndex = 31;
            //
            // _MostEventPanel
            //
            this._MostEventPanel.Controls.Add(this._MostEventsPinOutButton);
            this._MostEventPanel.Controls.Add(this._MostEventsChart);
            this._MostEventPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MostEventPanel.Location = new System.Drawing.Point(0, 0);
            this._MostEventPanel.Margin = new System.Windows.Forms.Padding(0);
            this._MostEventPanel.Name = "_MostEventPanel";
            this._MostEventPanel.Size = new System.Drawing.Size(255, 266);
            this._MostEventPanel.TabIndex = 30;
            //
            // tlpTopPanel
            //
            this.tlpTopPanel.ColumnCount = 3;
            this.tlpTopPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTopPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tlpTopPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTopPanel.Controls.Add(this._AgentStatusPanel, 0, 0);
            this.tlpTopPanel.Controls.Add(this._LastEventsPanel, 2, 0);
            this.tlpTopPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTopPanel.Location = new System.Drawing.Point(0, 0);
            this.tlpTopPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpTopPanel.Name = "tlpTopPanel";
            this.tlpTopPanel.RowCount = 1;
            this.tlpTopPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTopPanel.Size = new System.Drawing.Size(514, 265);
            this.tlpTopPanel.TabIndex = 32;
            //
            // _AgentStatusPanel
            //
            this._AgentStatusPanel.Controls.Add(this._AgentStatusPinOutButton);
            this._AgentStatusPanel.Controls.Add(this._AgentStatusChart);
            this._AgentStatusPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._AgentStatusPanel.Location = new System.Drawing.Point(0, 0);
            this._AgentStatusPanel.Margin = new System.Windows.Forms.Padding(0);
            this._AgentStatusPanel.Name = "_AgentStatusPanel";
            this._AgentStatusPanel.Size = new System.Drawing.Size(255, 265);
            this._AgentStatusPanel.TabIndex = 28;
            //
            // _LastEventsPanel
            //
            this._LastEventsPanel.Controls.Add(this._LastEventsPinOutButton);
            this._LastEventsPanel.Controls.Add(this._LastEventsChart);
            this._LastEventsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LastEventsPanel.Location = new System.Drawing.Point(259, 0);
            this._LastEventsPanel.Margin = new System.Windows.Forms.Padding(0);
            this._LastEventsPanel.Name = "_LastEventsPanel";
            this._LastEventsPanel.Size = new System.Drawing.Size(255, 265);
            this._LastEventsPanel.TabIndex = 29;
            //
            // _RightSideTablePanel
            //
            this._RightSideTablePanel.ColumnCount = 1;
            this._RightSideTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RightSideTablePanel.Controls.Add(this._LegendPanel, 0, 0);
            this._RightSideTablePanel.Controls.Add(this._PropertyGridView, 0, 1);
            this._RightSideTablePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RightSideTablePanel.Location = new System.Drawing.Point(0, 4);
            this._RightSideTablePanel.Name = "_RightSideTablePanel";
            this._RightSideTablePanel.RowCount = 2;
            this._RightSideTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RightSideTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RightSideTablePanel.Size = new System.Drawing.Size(415, 535);
            this._RightSideTablePanel.TabIndex = 32;
            this._RightSideTablePanel.Resize += new System.EventHandler(this._DashboardCommonLegend_Resize);
            //
            // _PropertyGridView
            //
            this._PropertyGridView.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
            this._PropertyGridView.AutoResizeLastColumn = false;
            this._PropertyGridView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PropertyGridView.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this._PropertyGridView.CanBrowseItem = null;
            this._PropertyGridView.Categories = new System.Collections.ArrayList();
            this._PropertyGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PropertyGridView.DrawHorizontalGridLines = false;
            this._PropertyGridView.ForeColor = System.Drawing.Color.Transparent;
            this._PropertyGridView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._PropertyGridView.Items = new System.Collections.ArrayList();
            this._PropertyGridView.Location = new System.Drawing.Point(0, 267);
            this._PropertyGridView.Margin = new System.Windows.Forms.Padding(0);
            this._PropertyGridView.MinimumSize = new System.Drawing.Size(50, 50);
            this._PropertyGridView.Module = ((System.Int64)(-1));
            this._PropertyGridView.Name = "_PropertyGridView";
            this._PropertyGridView.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this._PropertyGridView.Size = new System.Drawing.Size(415, 268);
            this._PropertyGridView.TabIndex = 19;
            this._PropertyGridView.TextBoxLimit = 1024;
            this._PropertyGridView.Resize += new System.EventHandler(this.OnPropertyGridViewResize);
            //
            // _Timer
            //
            this._Timer.Tick += new System.EventHandler(this.OnTimedEvent);
            //
            // _DashboardToolBar
            //
            this._DashboardToolBar.Anchor =
                ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top |
                System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._DashboardToolBar.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] { this._ToolBarExRefreshButton });
            this._DashboardToolBar.Location = new System.Drawing.Point(0, 0);
            this._DashboardToolBar.Margin = new System.Windows.Forms.Padding(0);
            this._DashboardToolBar.MinimumSize = new System.Drawing.Size(20, 20);
            this._DashboardToolBar.Name = "_DashboardToolBar";
            this._DashboardToolBar.Size = new System.Drawing.Size(933, 25);
            this._DashboardToolBar.TabIndex = 30;
            //
            // _ToolBarExRefreshButton
            //
            this._ToolBarExRefreshButton.Bounds = new System.Drawing.Rectangle(0, 1, 146, 23);
            this._ToolBarExRefreshButton.CheckImageName = "generic_action_refresh";
            this._ToolBarExRefreshButton.ImageName = "generic_action_refresh";
            this._ToolBarExRefreshButton.Parent = this._DashboardToolBar;
            this._ToolBarExRefreshButton.Text = "__g_tbutton_refresh__";
            this._ToolBarExRefreshButton.Click += new System.EventHandler(this.OnRefreshButton_Click);
            //
            // DashboardMainPanel
            //
            this.Controls.Add(this._MainSplitPanel);
            this.Controls.Add(this._DashboardToolBar);
            this.Name = "DashboardMainPanel";
            this.Size = new System.Drawing.Size(933, 564);
            this.Load += new System.EventHandler(this.DashboardMainPanel_Load);
            this.VisibleChanged += new System.EventHandler(this.DashboardMainPanel_VisibleChanged);
            this.Resize += new System.EventHandler(this.OnPropertyGridViewResize);
            ((System.ComponentModel.ISupportInitialize)(this._MostEventsChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._LastEventsChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._LastDaysChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._DashboardCommonLegend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._AgentStatusChart)).EndInit();
            this._LegendPanel.ResumeLayout(false);
            this._MainSplitPanel.Panel1.ResumeLayout(false);
            this._MainSplitPanel.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._MainSplitPanel)).EndInit();
            this._MainSplitPanel.ResumeLayout(false);
            this.tlpTwoLinesPanel.ResumeLayout(false);
            this.tlpBottomPanel.ResumeLayout(false);
            this._LastDaysPanel.ResumeLayout(false);
            this._MostEventPanel.ResumeLayout(false);
            this.tlpTopPanel.ResumeLayout(false);
            this._AgentStatusPanel.ResumeLayout(false);
            this._LastEventsPanel.ResumeLayout(false);
            this._RightSideTablePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._PropertyGridView)).EndInit();
            this.ResumeLayout(false);
        }

        /// \if EnglishDoc
        /// \brief Class constructor.
        /// \else
        /// \brief Constructeur de la classe.
        /// \endif
        ///
        public DashboardMainPanel()
            : base()
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        /// <summary>
        /// Initializes the dashboard settings, the charts with their tags and
        /// pin out buttons, and the initial layout.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            // Object initialization
            _UpdateMutex = new Object();
            // The configuration object is shared through Core, so edits in the property grid and
            // the persisted layout both act on it.
            _DashboardConfiguration = Core.Instance.DashboardConfig;
            _PinnedOutWindows = new List<DashboardSingleChartWindows>();
            // RefreshRate is in seconds and the timer expects milliseconds; for example, 30
            // becomes 30000.
            _Timer.Interval = (System.Int32)_DashboardConfiguration.RefreshRate * 1000;
            _HatchName = string.Empty;
            _Charts = new Dictionary<DashboardConfiguration.ChartType, Chart>();
            _TagChartList = new Dictionary<DashboardConfiguration.ChartType,
                DashboardChartTag>();
            _UnpinnedCharts = 0;
            _UpdateThread = new Thread(UpdateCharts);
            _LayoutManager = new DashboardLayoutManager();

            // UI items setup
            _PropertyGridView.Object = _DashboardConfiguration;
            // Every option edit goes through OnPropertychanged, which may regenerate a single
            // chart.
            _DashboardConfiguration.PropertyChanged += OnPropertychanged;
            // Enabling and then stopping leaves the timer idle. It is started only from
            // VisibleChanged or a property change when AutoRefresh is ON.
            _Timer.Enabled = true;
            _Timer.Stop();
            _ToolBarExRefreshButton.Text = Messages.GetString("__g_tbutton_refresh__", true);
            _MostEventsChart.BorderlineColor = DalsaVio._Controls.Drawing.Colors.ActiveBorder;
            _LastEventsChart.BorderlineColor = DalsaVio._Controls.Drawing.Colors.ActiveBorder;
            _LastDaysChart.BorderlineColor = DalsaVio._Controls.Drawing.Colors.ActiveBorder;
            _DashboardCommonLegend.BorderlineColor = DalsaVio._Controls.Drawing.Colors.ActiveBorder;
            _AgentStatusChart.BorderlineColor = DalsaVio._Controls.Drawing.Colors.ActiveBorder;

            // Chart data association
            _Charts.Add(DashboardConfiguration.ChartType.AgentStatus, _AgentStatusChart);
            _Charts.Add(DashboardConfiguration.ChartType.LastEvents, _LastEventsChart);
            _Charts.Add(DashboardConfiguration.ChartType.MostEvents, _MostEventsChart);
            _Charts.Add(DashboardConfiguration.ChartType.LastDays, _LastDaysChart);
            _Charts.Add(DashboardConfiguration.ChartType.CommonLegend, _DashboardCommonLegend);

            // PinOut buttons initialization
            _AgentStatusPinOutButton.Tag = _AgentStatusChart;
            _AgentStatusPinOutButton.Cursor = Cursors.Hand;
            _MostEventsPinOutButton.Tag = _MostEventsChart;
            _MostEventsPinOutButton.Cursor = Cursors.Hand;
            _LastEventsPinOutButton.Tag = _LastEventsChart;
            _LastEventsPinOutButton.Cursor = Cursors.Hand;
            _LastDaysPinOutButton.Tag = _LastDaysChart;
            _LastDaysPinOutButton.Cursor = Cursors.Hand;
            _LegendPinOutButton.Tag = _DashboardCommonLegend;
            _LegendPinOutButton.Cursor = Cursors.Hand;

            // Chart tager/panel association
            _AgentStatusChart.Tag = new DashboardChartTag(_AgentStatusPanel,
                DashboardConfiguration.ChartType.AgentStatus);
            _LastEventsChart.Tag = new DashboardChartTag(_LastEventsPanel,
                DashboardConfiguration.ChartType.LastEvents);
            _MostEventsChart.Tag = new DashboardChartTag(_MostEventPanel,
                DashboardConfiguration.ChartType.MostEvents);
            _LastDaysChart.Tag = new DashboardChartTag(_LastDaysPanel,
                DashboardConfiguration.ChartType.LastDays);
            _DashboardCommonLegend.Tag = new DashboardChartTag(_LegendPanel,
                DashboardConfiguration.ChartType.CommonLegend);
            _TagChartList.Add(DashboardConfiguration.ChartType.AgentStatus,
                _AgentStatusChart.Tag as DashboardChartTag);
            _TagChartList.Add(DashboardConfiguration.ChartType.MostEvents,
                _MostEventsChart.Tag as DashboardChartTag);
            _TagChartList.Add(DashboardConfiguration.ChartType.LastEvents,
                _LastEventsChart.Tag as DashboardChartTag);
            _TagChartList.Add(DashboardConfiguration.ChartType.LastDays,
                _LastDaysChart.Tag as DashboardChartTag);
            _TagChartList.Add(DashboardConfiguration.ChartType.CommonLegend,
                _DashboardCommonLegend.Tag as DashboardChartTag);

            // One NamedImage instance is registered under the same name in the four data charts.
            NamedImage img = new NamedImage("NoDataPic", DalsaVio._Resources.Shared.skin_bar_graph);
            _AgentStatusChart.Images.Add(img);
            _MostEventsChart.Images.Add(img);
            _LastEventsChart.Images.Add(img);
            _LastDaysChart.Images.Add(img);

            // The charts are configured before DisplayCharts, so the layout works on charts that
            // are already set up.
            InitializeChartConfiguration();
            DisplayCharts();
            // The panel starts hidden, so the first time it is shown VisibleChanged fires and
            // starts the first update.
            Visible = false;
        }

        #endregion General Management Methods

        #region Layout Methods


        /// \if EnglishDoc
        /// \brief Mainframe initialization method.
        /// \else
        /// \brief Méthode d'initialisation de la vue
        /// \endif
        ///
        private void InitializeChartConfiguration()
        {
            DashboardChartManager.ConfigureChart(_AgentStatusChart,
                _LastEventsChart, _MostEventsChart, _LastDaysChart,
                _DashboardCommonLegend, _DashboardConfiguration);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard on the whole screen.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard sur toute la fenêtre.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddWhole(Control element)
        {
            // The whole-zone element is added directly to the user control, so every other
            // container is hidden.
            _MainSplitPanel.Visible = false;
            tlpTwoLinesPanel.Visible = false;
            tlpTopPanel.Visible = false;
            tlpBottomPanel.Visible = false;
            _RightSideTablePanel.Visible = false;
            Controls.Add(element);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard on the left side of
        /// the splitter.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard dans la partie gauche du
        /// splitter.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddLeft(Control element)
        {
            // Here the element occupies Panel1 alone, so the two-row grid and both sub-grids are
            // hidden.
            _MainSplitPanel.Visible = true;
            tlpTwoLinesPanel.Visible = false;
            tlpTopPanel.Visible = false;
            tlpBottomPanel.Visible = false;
            _MainSplitPanel.Panel1.Controls.Add(element);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard on top, occupying the
        /// whole width. Left splitter bar will be operationnal.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard dans la partie haute, en
        /// utilisant toute la largeur. Le split situé à gauche sera actif.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddTop(Control element)
        {
            _MainSplitPanel.Visible = true;
            tlpTwoLinesPanel.Visible = true;
            // The full-width top element goes into row 0 of the outer grid, in place of the hidden
            // two-column top grid.
            tlpTopPanel.Visible = false;
            tlpTwoLinesPanel.Controls.Add(element, 0, 0);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard on top left. Left
        /// splitter bar will be operationnal.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard dans la partie haute gauche.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddTopLeft(Control element)
        {
            _MainSplitPanel.Visible = true;
            tlpTwoLinesPanel.Visible = true;
            tlpTopPanel.Visible = true;
            tlpTopPanel.Controls.Add(element, 0, 0);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard on top right. Left
        /// splitter bar will be operationnal.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard dans la partie haute droite.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddTopRight(Control element)
        {
            _MainSplitPanel.Visible = true;
            tlpTwoLinesPanel.Visible = true;
            tlpTopPanel.Visible = true;
            // Column 1 is the 4-pixel gap, so the right-hand cell is column 2.
            tlpTopPanel.Controls.Add(element, 2, 0);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard on the bottom, occupying
        /// the whole width. Left splitter bar will be operationnal.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard dans la partie basse, en
        /// utilisant toute la largeur. Le split situé à gauche sera actif.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddBottom(Control element)
        {
            _MainSplitPanel.Visible = true;
            tlpTwoLinesPanel.Visible = true;
            // The full-width bottom element goes into row 2 of the outer grid; row 1 is the
            // 4-pixel spacer.
            tlpBottomPanel.Visible = false;
            tlpTwoLinesPanel.Controls.Add(element, 0, 2);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard on bottom left. Left
        /// splitter bar will be operationnal.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard dans la partie basse gauche.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddBottomLeft(Control element)
        {
            _MainSplitPanel.Visible = true;
            tlpTwoLinesPanel.Visible = true;
            tlpBottomPanel.Visible = true;
            tlpBottomPanel.Controls.Add(element, 0, 0);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard on bottom right. Left
        /// splitter bar will be operationnal.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard dans la partie basse droite.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddBottomRight(Control element)
        {
            _MainSplitPanel.Visible = true;
            tlpTwoLinesPanel.Visible = true;
            tlpBottomPanel.Visible = true;
            // Column 1 is the 4-pixel gap, so the right-hand cell is column 2.
            tlpBottomPanel.Controls.Add(element, 2, 0);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard on the right side of
        /// the splitter.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard dans la partie droite du
        /// splitter.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddRight(Control element)
        {
            _MainSplitPanel.Visible = true;
            // Here the element fills Panel2, so the legend/options grid is hidden.
            _RightSideTablePanel.Visible = false;
            _MainSplitPanel.Panel2.Controls.Add(element);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard in the right top zone.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard dans la partie droite haute.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddRightTop(Control element)
        {
            _MainSplitPanel.Visible = true;
            _RightSideTablePanel.Visible = true;
            _RightSideTablePanel.Controls.Add(element, 0, 0);
        }

        /// \if EnglishDoc
        /// \brief Display one element of the dashboard in the right bottom
        /// zone.
        /// \param element GUI component to display.
        /// \else
        /// \brief Affiche un élment du dashboard dans la partie droite basse.
        /// \param element composant GUI à afficher.
        /// \return -
        /// \endif
        ///
        private void AddRightBottom(Control element)
        {
            _MainSplitPanel.Visible = true;
            _RightSideTablePanel.Visible = true;
            // Row 1 of the right grid is the options row under the legend.
            _RightSideTablePanel.Controls.Add(element, 0, 1);
        }

        #endregion Layout Methods

        #region User Defined Functions

        /// \if EnglishDoc
        /// \brief Gets the container panel of a dashboard element (or null if
        /// the element is pinned out).
        /// \param[in]  tag Tag using which the panel to get is associated.
        /// \else
        /// \brief Récupère le container associé à l'élément du dashboard (ou
        /// null si l'élément est détaché).
        /// \param[in]  tag Balise associé au container à récupérer.
        /// \endif
        ///
        private Panel GetPanel(DashboardChartTag tag)
        {
            // A detached element has no container in the main panel, and the null return makes
            // ApplyLayout skip it.
            if (tag.IsPinnedOut())
            {
                return null;
            }
            return tag.Panel;
        }

        /// \if EnglishDoc
        /// \brief Apply a panel layout, either in the chart zone (left) or
        /// optionnal zone (right).
        /// \param position Element location (independent of the panel).
        /// \param control Panel / display container of the element.
        /// \else
        /// \brief Applique un positionnement de container, soit dans la zone
        /// de graphe (à gauche), soit dans la zone de propriétés (à droite).
        /// \param position Positionnement de l'élément (indépendant du
        /// container).
        /// \param control Container d'affichage.
        /// \endif
        ///
        private void ApplyLayout(DashboardLayoutManager.LayoutPosition position,
            Control control)
        {
            // A null control means the element is detached, and nothing is placed.
            if (control == null)
            {
                return;
            }
            // Positions with no matching case leave the control where it is.
            switch (position)
            {
                case DashboardLayoutManager.LayoutPosition.ChartZoneTopLeft:
                    AddTopLeft(control);
                    break;

                case DashboardLayoutManager.LayoutPosition.ChartZoneTopRight:
                    AddTopRight(control);
                    break;

                case DashboardLayoutManager.LayoutPosition.ChartZoneBottomLeft:
                    AddBottomLeft(control);
                    break;

                case DashboardLayoutManager.LayoutPosition.ChartZoneBottomRight:
                    AddBottomRight(control);
                    break;

                case DashboardLayoutManager.LayoutPosition.ChartZoneTop:
                    AddTop(control);
                    break;

                case DashboardLayoutManager.LayoutPosition.ChartZoneBottom:
                    AddBottom(control);
                    break;

                case DashboardLayoutManager.LayoutPosition.OptTop:
                    AddRightTop(control);
                    break;

                case DashboardLayoutManager.LayoutPosition.OptBottom:
                    AddRightBottom(control);
                    break;

                case DashboardLayoutManager.LayoutPosition.ChartZone:
                    AddLeft(control);
                    break;

                case DashboardLayoutManager.LayoutPosition.OptZone:
                    AddRight(control);
                    break;

                case DashboardLayoutManager.LayoutPosition.WholeZone:
                    AddWhole(control);
                    break;
            }
        }

        /// \if EnglishDoc
        /// \brief Organize the dashboard elements layout.
        /// \else
        /// \brief Organiser les éléments du dashboard.
        /// \endif
        ///
        private void DisplayCharts()
        {
            // The layout manager must be initialised with the tags and configuration before any
            // DoLayout call below.
            _LayoutManager.InitLayoutManager(_TagChartList,
                _DashboardConfiguration);

            // Set charts sizes and positions
            foreach (Chart chart in _Charts.Values)
            {
                // The layout position is stored on the tag. _DashboardCommonLegend_Resize later
                // reads it to decide how to size the legend.
                DashboardChartTag tag = chart.Tag as DashboardChartTag;
                if (tag != null)
                {
                    tag.LayoutPosition = _LayoutManager.DoLayout(chart,
                        _DashboardConfiguration);
                    // Detached charts get a null panel, which ApplyLayout ignores, so they keep
                    // their window.
                    ApplyLayout(tag.LayoutPosition, GetPanel(tag));
                }
            }

            // The legend is resized first, so its item count and height are current before the
            // property grid is placed.
            _DashboardCommonLegend_Resize(null, null);
            // When the legend has items, the property grid takes whatever slot the layout manager
            // gives it.
            if (_DashboardCommonLegend.Legends[0].CustomItems.Count != 0)
            {
                ApplyLayout(_LayoutManager.DoLayout(_PropertyGridView,
                    _DashboardConfiguration), _PropertyGridView);
            }
            else
            {
                // When the legend is empty, the grid takes the legend's space. OptBottom becomes
                // the whole right zone, and OptZone becomes the whole panel if no chart remains in
                // the chart zone.
                DashboardLayoutManager.LayoutPosition pos =
                    _LayoutManager.DoLayout(_PropertyGridView,
                    _DashboardConfiguration);
                switch (pos)
                {
                    case DashboardLayoutManager.LayoutPosition.OptZone:
                        if (_LayoutManager.IsChartZoneEmpty())
                        {
                            ApplyLayout(DashboardLayoutManager.LayoutPosition.WholeZone,
                                _PropertyGridView);
                        }
                        else
                        {
                            ApplyLayout(pos,
                                _PropertyGridView);
                        }
                        break;
                    case DashboardLayoutManager.LayoutPosition.OptBottom:
                        ApplyLayout(DashboardLayoutManager.LayoutPosition.OptZone,
                                    _PropertyGridView);
                        break;
                    case DashboardLayoutManager.LayoutPosition.WholeZone:
                        ApplyLayout(pos, _PropertyGridView);
                        break;
                }
            }
        }

        /// \if EnglishDoc
        /// \brief Start dashboard update thread.
        /// \else
        /// \brief Démarre le thread de mise à jour du dashboard.
        /// \endif
        ///
        private void StartUpdateThread()
        {
            // A new update is not started while the previous one is still alive. A finished Thread
            // cannot be restarted, so a fresh one is created each time.
            if (_UpdateThread.ThreadState != ThreadState.Stopped &&
                _UpdateThread.ThreadState != ThreadState.Unstarted)
            {
                return;
            }
            _UpdateThread = new Thread(UpdateCharts);
            _UpdateThread.Start();
        }

        #endregion User Defined Functions

        #region Charts Internal Management Methods

        /// \if EnglishDoc
        /// \brief Display the chart designed by its type.
        /// \param[in] chartType Selected dashboard element type.
        /// \else
        /// \brief Afficher le graphe de l'élement dont le type est passé en
        /// paramètre.
        /// \param[in] chartType type de l'élement de dashboard sélectionné.
        /// \endif
        ///
        private void UpdateChartsForm(DashboardConfiguration.ChartType chartType)
        {
            // Updates can arrive from data threads after the control is gone; they are dropped
            // here.
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                // The state is checked again right before Invoke, because it may have changed
                // since the first test.
                if (!IsHandleCreated || IsDisposed)
                {
                    return;
                }
                try
                {
                    Invoke(new ThreadStart(
                        delegate()
                        {
                            UpdateChartsForm(chartType);

                        }));
                }
                catch (ObjectDisposedException)
                {
                }
                return;
            }

            DashboardChartTag tag;
            Chart src = _Charts[chartType];
            tag = src.Tag as DashboardChartTag;
            if (tag == null)
            {
                return;
            }
            lock (src)
            {
                DashboardChartManager.GenerateChart(chartType, src, tag.DataSet,
                    _DashboardConfiguration);
                if (chartType != DashboardConfiguration.ChartType.AgentStatus)
                {
                    // The common legend is locked while this chart's lock is still held, so the
                    // nesting order is always chart first, then legend. AgentStatus skips this
                    // step because its legend is separate from the common one.
                    lock (_DashboardCommonLegend)
                    {
                        // The common legend is rebuilt from the three event charts together,
                        // whichever chart has just been regenerated.
                        DashboardChartManager.UpdateLegend(_LastEventsChart,
                            _MostEventsChart, _LastDaysChart,
                            _DashboardCommonLegend);
                        // The flag is true when the common legend holds at least one item. The
                        // layout is rebuilt only when that disagrees with whether the legend panel
                        // is shown, so the legend panel appears or disappears as legend items come
                        // and go.
                        bool isEmpty = _DashboardCommonLegend.Legends[0].CustomItems.Count != 0;
                        if (((DashboardChartTag)_DashboardCommonLegend.Tag).
                            Panel.Visible != isEmpty)
                        {
                            DisplayCharts();
                        }
                    }
                }
            }
        }

        /// \if EnglishDoc
        /// \brief Update chart data in thread.
        /// \param param Result of the dashboad chart update, data.
        /// \else
        /// \brief Mise à jour des données à partir du thread.
        /// \param param Valeur renvoyée par la mise à jour des données du
        /// dashboard.
        /// \endif
        ///
        private void UpdateChartsData(Object param)
        {
            DashboardChartTag tag = param as DashboardChartTag;
            if (tag == null)
            {
                return;
            }

            // Only one updater per chart runs at a time. If another thread holds this chart's
            // mutex for more than 10 ms, this request is dropped rather than queued.
            if (!tag.UpdaterMutex.WaitOne(10, false))
            {
                return;
            }
            try
            {
                // The data set is cleared and refilled under its own lock, so the chart is never
                // generated from a half-filled set.
                lock (tag.DataSet)
                {
                    tag.DataSet.Clear();
                    DashboardChartManager.GenerateChartData(tag.Type,
                            tag.DataSet, _DashboardConfiguration);
                }
                // This call marshals itself onto the UI thread.
                UpdateChartsForm(tag.Type);
            }
            catch (System.NullReferenceException)
            {
            }
            // The mutex is released on the thread that acquired it, after both success and a
            // swallowed NullReferenceException. Any other exception would leave the mutex held.
            tag.UpdaterMutex.ReleaseMutex();
        }

        /// <summary>
        /// A chart thread object is replaced only when it does not exist, has finished, or was
        /// never started. While a thread is still running, this returns false, so a refresh never
        /// starts a second updater for the same chart.
        /// </summary>
        private bool TryPrepareChartThread(ref Thread thread)
        {
            if (thread == null || thread.ThreadState == ThreadState.Stopped ||
                thread.ThreadState == ThreadState.Unstarted)
            {
                thread = new Thread(UpdateChartsData);
                return true;
            }
            return false;
        }

        /// \if EnglishDoc
        /// \brief Manage charts updates in their thread.
        /// \else
        /// \brief Gestion des mises à jour des graphiques dans leurs threads.
        /// \endif
        ///
        private void UpdateCharts()
        {
            // The handle and disposal checks come first, so calls that arrive during shutdown or
            // before the control is shown do nothing.
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            // When called from the worker thread, the whole method reruns on the UI thread through
            // Invoke, because ConfigureChart touches the controls.
            if (InvokeRequired)
            {
                if (!IsHandleCreated || IsDisposed)
                {
                    return;
                }
                try
                {
                    Invoke(new ThreadStart(
                        delegate()
                        {
                            UpdateCharts();

                        }));
                }
                catch (ObjectDisposedException)
                {
                }
                return;
            }

            // This is the same lock taken by OnPropertychanged, so a property-driven regeneration
            // and a timer refresh do not reset the charts at the same moment.
            lock (_UpdateMutex)
            {
                // Clear charts' area
                DashboardChartManager.ConfigureChart(_AgentStatusChart,
                    _LastEventsChart, _MostEventsChart, _LastDaysChart,
                    _DashboardCommonLegend, _DashboardConfiguration);

                // Launch charts threads
                if (TryPrepareChartThread(ref _AgentStatusThread))
                {
                    _AgentStatusThread.Start(_AgentStatusChart.Tag);
                }

                if (TryPrepareChartThread(ref _LastEventsThread))
                {
                    _LastEventsThread.Start(_LastEventsChart.Tag);
                }

                if (TryPrepareChartThread(ref _MostEventsThread))
                {
                    _MostEventsThread.Start(_MostEventsChart.Tag);
                }

                if (TryPrepareChartThread(ref _LastDaysThread))
                {
                    _LastDaysThread.Start(_LastDaysChart.Tag);
                }
            }
        }

        #endregion Charts Internal Management Methods

        #region Pinned Out Charts Management Methods

        /// \if EnglishDoc
        /// \brief Pin out selected chart as a separate windows from main
        /// landing page window.
        /// \param chart to be pinned out.
        /// \else
        /// \brief Détacher le graphe sélectionné dans une fenêtre indépendante
        /// de la fenêtre principale.
        /// \param chart graphe à détacher.
        /// \endif
        ///
        private void UnPinChart(Chart chart)
        {
            DashboardSingleChartWindows pinWindow = new DashboardSingleChartWindows();
            DashboardChartTag tag = chart.Tag as DashboardChartTag;
            if (tag == null)
            {
                return;
            }
            // If manipulated chart is a legend, modify its size to recolte all
            // charts legends in one
            if (chart == _DashboardCommonLegend)
            {
                // A detached legend fills its window, which is a quarter of the panel's width and
                // its full height.
                _DashboardCommonLegend.Dock = DockStyle.Fill;
                tag.Panel.Visible = false;
                pinWindow.Height = Height;
                pinWindow.Width = Width / 4;
            }
            else
            {
                // Detached data charts get a window the size of the panel. Their own legend is
                // switched on, and they stop accepting drops, so they cannot be swapped while
                // detached.
                tag.Panel.Visible = false;
                pinWindow.Height = Height;
                pinWindow.Width = Width;
                chart.Legends[0].Enabled = true;
                chart.AllowDrop = false;
                // The counter covers data charts only; the legend is not counted.
                // OnChildWindowsClose decrements it.
                _UnpinnedCharts++;
            }

            // Add the chart on the new window instead of the main one
            pinWindow.FormClosing +=
                new FormClosingEventHandler(OnChildWindowsClose);
            // Assigning the chart to the window reparents it. The layout is recomputed afterwards
            // so the freed slot is reused.
            pinWindow.Chart = chart;
            DisplayCharts();
            pinWindow.Show();
            // The window is tracked until it closes, and OnChildWindowsClose removes it.
            _PinnedOutWindows.Add(pinWindow);
        }

        /// <summary>
        /// Unhatch all charts from repaint.
        /// </summary>
        private void UnHatchAll()
        {
            DashboardChartManager.UnHatchAll(
                new Chart[] { _AgentStatusChart, _DashboardCommonLegend,
                _LastEventsChart, _MostEventsChart, _LastDaysChart});
        }

        /// <summary>
        /// Create hatched effect on all charts.
        /// </summary>
        /// <param name="label">Hatch label.</param>
        /// <returns>if at least one element has been hatched.</returns>
        private bool HatchElementByName(string label)
        {
            bool hatched = false;
            // Layout is suspended so that un-hatching and re-hatching all five charts causes one
            // relayout, not five.
            SuspendLayout();

            // Previous hatching is cleared first, so only the element under the cursor stays
            // highlighted.
            UnHatchAll();
            // The |= operator runs every call, so every chart is hatched even after one has
            // matched.
            hatched |= DashboardChartManager.HatchElementByName(
                DashboardConfiguration.ChartType.AgentStatus,
                _AgentStatusChart, label);
            hatched |= DashboardChartManager.HatchElementByName(
                DashboardConfiguration.ChartType.CommonLegend,
                _DashboardCommonLegend, label);
            hatched |= DashboardChartManager.HatchElementByName(
                DashboardConfiguration.ChartType.LastEvents,
                _LastEventsChart, label);
            hatched |= DashboardChartManager.HatchElementByName(
                DashboardConfiguration.ChartType.MostEvents,
                _MostEventsChart, label);
            hatched |= DashboardChartManager.HatchElementByName(
                DashboardConfiguration.ChartType.LastDays,
                _LastDaysChart, label);
            ResumeLayout();
            return hatched;
        }

        /// \if EnglishDoc
        /// \brief Enable or disable chart pin out / lower button according
        /// to the mutual status.
        /// \param type type of chart to set.
        /// \param enableState enable parameter.\n
        ///               - true  = LowerChart button is displayed,
        ///                         PinOut is not.\n
        ///               - false = PinOut button is displayed,
        ///                         LowerChart is not.
        /// \else
        /// \brief Activer ou non les boutons de mise en fenêtre / retour en
        /// position initiale en fonction de l'état correspond.
        /// \param type type de graphe à mettre à jour.
        /// \param enableState état d'activation du graphe.\n
        ///               - true  =  le bouton “retour” doit être visible,
        ///                          le bouton détacher masqué.\n
        ///               - false = le bouton “détacher” doit être visible,
        ///                         le bouton retour masqué.
        /// \endif
        private void EnableChartPinOutButton(DashboardConfiguration.ChartType type,
            bool enableState)
        {
            switch (type)
            {
                case DashboardConfiguration.ChartType.AgentStatus:
                    _AgentStatusPinOutButton.Enabled = enableState;
                    break;

                case DashboardConfiguration.ChartType.LastEvents:
                    _LastEventsPinOutButton.Enabled = enableState;
                    break;

                case DashboardConfiguration.ChartType.MostEvents:
                    _MostEventsPinOutButton.Enabled = enableState;
                    break;

                case DashboardConfiguration.ChartType.LastDays:
                    _LastDaysPinOutButton.Enabled = enableState;
                    break;

                case DashboardConfiguration.ChartType.CommonLegend:
                    _LegendPinOutButton.Enabled = enableState;
                    break;
            }
        }

        #endregion Pinned Out Charts Management Methods

        #region Event Handlers
        /// \if EnglishDoc
        /// \brief Timer event handler.
        /// \else
        /// \brief Handler d'interruption du timer.
        /// \endif
        ///
        private void OnTimedEvent(object sender, EventArgs e)
        {
            StartUpdateThread();
        }

        /// \if EnglishDoc
        /// \brief Event handler of dashboard options property change.
        /// \param source event source object.
        /// \param e event parameters.
        /// \else
        /// \brief Routine de gestion du changement de propriété des options du
        /// dashboard.
        /// \param source objet source de l'évènement.
        /// \param e paramètres de l'évènement.
        /// \endif
        ///
        private void OnPropertychanged(object source, PropertyChangedEventArgs e)
        {
            lock (_UpdateMutex)
            {
                // The interval is refreshed on every property change, so a RefreshRate edit takes
                // effect at the next tick.
                _Timer.Interval = (System.Int32)_DashboardConfiguration.RefreshRate * 1000;
                // Manage timer
                if (Visible)
                {
                    if (_DashboardConfiguration.AutoRefresh == EOnOff.On && !_Timer.Enabled)
                    {
                        _Timer.Start();
                    }
                    else
                        if (_DashboardConfiguration.AutoRefresh == EOnOff.Off && _Timer.Enabled)
                        {
                            _Timer.Stop();
                        }
                    // Handle charts
                    Thread thread = null;
                    Object dataSet = null;
                    // Each option name regenerates only the chart it affects. Other names,
                    // AutoRefresh for instance, start no thread.
                    switch (e.PropertyName)
                    {
                        case "AgentStatusDays":
                        case "AgentStatusScale":
                            thread = new Thread(UpdateChartsData);
                            dataSet = _AgentStatusChart.Tag;
                            break;

                        case "LastEventNumber":
                        case "LastEventScale":
                            thread = new Thread(UpdateChartsData);
                            dataSet = _LastEventsChart.Tag;
                            break;

                        case "MostEventNumber":
                        case "MostEventDays":
                        case "MostEventComputerNumber":
                        case "MostEventScale":
                            thread = new Thread(UpdateChartsData);
                            dataSet = _MostEventsChart.Tag;
                            break;

                        case "LastDaysNumber":
                        case "LastDaysEventNumber":
                        case "LastDaysScale":
                            thread = new Thread(UpdateChartsData);
                            dataSet = _LastDaysChart.Tag;
                            break;
                    }

                    if (thread != null)
                    {
                        // The charts are reset under _UpdateMutex before the single data thread
                        // starts.
                        DashboardChartManager.ConfigureChart(_AgentStatusChart,
                            _LastEventsChart, _MostEventsChart, _LastDaysChart,
                            _DashboardCommonLegend, _DashboardConfiguration);
                        thread.Start(dataSet);
                    }
                }
            }
        }

        /// \if EnglishDoc
        /// \brief Event handler of option panel resize event.
        /// \else
        /// \brief Routine de gestion du redimensionnement de la fenêtre.
        /// \endif
        ///
        private void OnPropertyGridViewResize(object sender, EventArgs e)
        {
            // This assumes the grid has at least one column. The last column is re-fitted to the
            // new width.
            _PropertyGridView.AutoResizeColumn(_PropertyGridView.Columns[_PropertyGridView.Columns.Count - 1]);
            _PropertyGridView.Invalidate();
        }

        /// \if EnglishDoc
        /// \brief Event handler of show change event.
        /// \else
        /// \brief Routine de gestion du réaffichage de la fenêtre.
        /// \endif
        ///
        private void DashboardMainPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // The grid is re-fitted and the data refreshed every time the panel is shown.
                OnPropertyGridViewResize(null, null);
                StartUpdateThread();
                // Manage timer
                if (_DashboardConfiguration.AutoRefresh == EOnOff.On)
                {
                    _Timer.Start();
                }
                else
                    if (_Timer.Enabled)
                    {
                        _Timer.Stop();
                    }
            }
            else
                if (_Timer.Enabled)
                {
                    _Timer.Stop();
                }
        }

        /// \if EnglishDoc
        /// \brief Event handler for legend mouse over event.
        /// All other identical names from other charts are hatched.
        /// \param sender Source object.
        /// \param e event parameters.
        /// \else
        /// \brief Evènement qui se déclenche lorsque l'on passe la souris sur
        /// une légende de manière à visualiser l'ensemble des agents.
        /// \param sender objet source.
        /// \param e paramètres de l'évènement.
        /// \endif
        ///
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            Chart chart;
            chart = sender as Chart;
            bool changed = false;
            if (chart != null)
            {
                // Check if mouse is on an element
                HitTestResult result = chart.HitTest(e.X, e.Y,
                    ChartElementType.LegendItem);
                // Legend items are tested before data points, so a legend hit sets the hatch name
                // first.
                if (result.ChartElementType == ChartElementType.LegendItem)
                {
                    LegendItem legend = result.Object as LegendItem;
                    if (legend != null)
                    {
                        // Moving over the element that is already hatched returns at once, so
                        // hatching is not redone on every mouse move.
                        if (string.Compare(_HatchName, legend.Name) == 0)
                        {
                            return;
                        }
                        _HatchName = legend.Name;
                        changed |= HatchElementByName(_HatchName);
                    }
                }
                result = chart.HitTest(e.X, e.Y,
                    ChartElementType.DataPoint);
                if (result.ChartElementType == ChartElementType.DataPoint)
                {
                    DataPoint dataPoint = result.Object as DataPoint;
                    // Only data points that carry a Tag take part in hatching, and the Tag's text
                    // is the name shared across charts.
                    if (dataPoint != null && dataPoint.Tag != null)
                    {
                        if (string.Compare(_HatchName, dataPoint.Tag.ToString()) == 0)
                        {
                            return;
                        }
                        _HatchName = dataPoint.Tag.ToString();
                        changed |= HatchElementByName(_HatchName);
                    }
                }

                // Unhatch if not on an element
                if (!changed && string.Compare(_HatchName, string.Empty) != 0)
                {
                    UnHatchAll();
                    _HatchName = string.Empty;
                }
            }
        }

        /// \if EnglishDoc
        /// \brief Button click event handler.
        /// \else
        /// \brief Routine de gestion du clic bouton.
        /// \endif
        ///
        private void OnRefreshButton_Click(object sender, EventArgs e)
        {
            StartUpdateThread();
        }

        /// \if EnglishDoc
        /// \brief Button click event handler.
        /// Used to open window containing the global chart or send back
        /// a previously detached chart in landing page.
        /// \else
        /// \brief Routine de gestion du clic bouton.
        /// Utilisée pour ouvrir une fenêtre contenant le graph général ou
        /// attacher un graph détaché à la fenêtre principale.
        /// \endif
        ///
        private void OnButton_Click(object sender, EventArgs e)
        {
            Button button;
            button = sender as Button;
            if (button != null)
            {
                Chart chart;
                chart = button.Tag as Chart;
                if (chart == null)
                {
                    return;
                }
                UnPinChart(chart);
                // The button stays disabled while its chart is detached, and closing the window
                // enables it again.
                button.Enabled = false;
            }
        }

        /// \if EnglishDoc
        /// \brief Event handler of child windows are closing.
        /// Remove sending back charts from the window.
        /// \param sender source object.
        /// \param e event parameters.
        /// \else
        /// \brief Routine gérant la fermeture des fenêtres filles.
        /// La routine retire toutes les fenêtres possibles.
        /// \param sender objet source de l'évènement.
        /// \param e paramètres de l'évènement.
        /// \endif
        ///
        private void OnChildWindowsClose(object sender, FormClosingEventArgs e)
        {
            // Closing a window when none is tracked does nothing.
            if (_PinnedOutWindows.Count == 0)
            {
                return;
            }
            DashboardSingleChartWindows wind;
            wind = sender as DashboardSingleChartWindows;
            if (wind == null)
            {
                return;
            }
            // Process Redraw of the windows
            SuspendLayout();
            _PinnedOutWindows.Remove(wind);
            DashboardChartTag tag;
            tag = wind.Chart.Tag as DashboardChartTag;
            if (tag == null)
            {
                return;
            }
            if (wind.Chart != _DashboardCommonLegend)
            {
                _UnpinnedCharts--;
                // The AgentStatus legend is left on after restore, while the other charts go back
                // to relying on the common legend.
                if (tag.Type != DashboardConfiguration.ChartType.AgentStatus)
                {
                    wind.Chart.Legends[0].Enabled = false;
                }
                wind.Chart.AllowDrop = true;
            }
            else
            {
                // A restored legend goes back to top docking, as in the main panel.
                _DashboardCommonLegend.Dock = DockStyle.Top;
            }
            // The chart is moved back into its home panel before the panel is shown again and the
            // layout is recomputed.
            tag.Panel.Controls.Add(wind.Chart);
            EnableChartPinOutButton(tag.Type, true);
            tag.Panel.Visible = true;
            // The window is disposed only after its chart has been moved out, so the chart is not
            // disposed with it.
            wind.Dispose();
            DisplayCharts();

            ResumeLayout(false);
        }

        /// \if EnglishDoc
        /// \brief Event handler of charts mouse left button click.
        /// Allows to move it to another place inside the dashboard.
        /// \param sender Source object.
        /// \param e Event parameters.
        /// \else
        /// \brief Callback sur le clic d'un des graphes de la fenêtre
        /// principale qui déclenchera éventuellement le drag & drop.
        /// Cette fonction permet de changer la position des graphes à
        /// l'intérieur de la fenêtre du Dashboard.
        /// \param sender objet source de l'évènement.
        /// \param e paramètres de l'évènement.
        /// \endif
        ///
        private void OnChart_Click(object sender, MouseEventArgs e)
        {
            Chart chart;
            chart = sender as Chart;
            if (chart == null)
            {
                return;
            }
            DashboardChartTag tag;
            tag = chart.Tag as DashboardChartTag;
            // Detached charts do not start a drag.
            if (tag == null || tag.IsPinnedOut())
            {
                return;
            }
            // The chart itself is the drag payload; OnDragOver and OnDragDrop read it back by type
            // Chart.
            DoDragDrop(sender, DragDropEffects.Move);
        }

        /// \if EnglishDoc
        /// \brief Event handler of charts mouse over event.
        /// Allows element being draggen to be inside the dashboard (not on a
        /// panned out window).
        /// \param sender Source object.
        /// \param e Event parameters.
        /// \else
        /// \brief Callback sur le déplacement de la souris sur un des graphes
        /// de la fenêtre principale. Cette fonction permet de re-positionner
        /// un des graphes pendant le déplacement de la souris.
        /// \param sender objet source de l'évènement.
        /// \param e paramètres de l'évènement.
        /// \endif
        ///
        private void OnDragOver(object sender, DragEventArgs e)
        {
            // The effect defaults to None, so anything that is not a docked dashboard chart shows
            // the no-drop cursor.
            e.Effect = DragDropEffects.None;
            if (!e.Data.GetDataPresent(typeof(Chart)))
            {
                return;
            }
            Chart chart = e.Data.GetData(typeof(Chart)) as Chart;
            if (chart == null)
            {
                return;
            }
            DashboardChartTag tag;
            tag = chart.Tag as DashboardChartTag;
            if (tag == null || tag.IsPinnedOut())
            {
                return;
            }
            e.Effect = DragDropEffects.Move;
        }

        /// \if EnglishDoc
        /// \brief Event handler of charts mouse left button up.
        /// End of the drag and drop of a chart inside dashboard.
        /// \param sender Source object.
        /// \param e Event parameters.
        /// \else
        /// \brief Callback sur le lachement du clic d'un des graphes de la
        /// fenêtre principale. Cette fonction permet de terminer le
        /// drag & drop des graphes à l'intérieur de la fenêtre du
        /// Dashboard.
        /// \param sender objet source de l'évènement.
        /// \param e paramètres de l'évènement.
        /// \endif
        ///
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            Chart chart = sender as Chart;
            if (chart == null)
            {
                return;
            }

            Chart src;
            src = e.Data.GetData(typeof(Chart)) as Chart;
            // The legend cannot be a drop source, and dropping a chart on itself does nothing.
            if (src == null || (src == _DashboardCommonLegend))
            {
                return;
            }
            if (src == chart)
            {
                return;
            }
            DashboardChartTag srcTag;
            srcTag =  src.Tag as DashboardChartTag;
            DashboardChartTag dstTag;
            dstTag = chart.Tag as DashboardChartTag;
            if (srcTag == null || dstTag == null || srcTag.IsPinnedOut() ||
                dstTag.IsPinnedOut())
            {
                return;
            }
            // A drop swaps the stored positions of the two chart types; the layout manager reads
            // them in DisplayCharts.
            DashboardConfiguration.ChartPosition tmp;
            tmp = _DashboardConfiguration.ChartPositions[srcTag.Type];
            _DashboardConfiguration.ChartPositions[srcTag.Type] =
                _DashboardConfiguration.ChartPositions[dstTag.Type];
            _DashboardConfiguration.ChartPositions[dstTag.Type] = tmp;
            // Process Redraw of the windows
            SuspendLayout();
            DisplayCharts();
            ResumeLayout(false);
        }

        /// \if EnglishDoc
        /// \brief Event handler of dashboard panel resizes.
        /// \param sender Source object.
        /// \param e Event parameters.
        /// \else
        /// \brief Callback sur le redimensionnement des éléments du dashboard.
        /// \param sender objet source de l'évènement.
        /// \param e paramètres de l'évènement.
        /// \endif
        ///
        private void _DashboardCommonLegend_Resize(object sender, EventArgs e)
        {
            DashboardChartTag tag = _DashboardCommonLegend.Tag as DashboardChartTag;
            if (tag == null)
            {
                return;
            }
            // A legend that is detached, or placed anywhere other than the top of the options
            // zone, fills its container as a table.
            if (tag.IsPinnedOut() ||
                tag.LayoutPosition != DashboardLayoutManager.LayoutPosition.OptTop)
            {
                _DashboardCommonLegend.Dock = DockStyle.Fill;
                _DashboardCommonLegend.Legends[0].LegendStyle = LegendStyle.Table;
                return;
            }

            Panel panel = tag.Panel;
            if (panel == null)
            {
                return;
            }

            _DashboardCommonLegend.Dock = DockStyle.Top;
            _DashboardCommonLegend.Legends[0].LegendStyle = LegendStyle.Column;
            // The height grows by 15 px per item plus 60; for example, 9 items give 9*15+60 = 195.
            _DashboardCommonLegend.Height =
                (_DashboardCommonLegend.Legends[0].CustomItems.Count * 15) + 60;

            // The legend row takes its preferred height plus 5 as a percentage of the right grid.
            // For example, (195+5)*100/400 = 50 %, and values above 50 % are cut to 50 so the
            // options keep at least half.
            float ratio = ((_DashboardCommonLegend.PreferredSize.Height + 5) * 100f) / _RightSideTablePanel.Height;
            // Limit the legend created
            ratio = Math.Min(ratio, 50f);
            // The row styles are replaced rather than edited, so exactly two rows remain, and
            // their shares add up to 100.
            _RightSideTablePanel.RowStyles.Clear();
            _RightSideTablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, ratio));
            _RightSideTablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100 - ratio));

            // Apply modifications
            _DashboardCommonLegend.Invalidate();
            _RightSideTablePanel.Invalidate();
            panel.Invalidate();
        }

        /// <summary>
        /// Event handler of dashboard main panel loading.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Event parameters.</param>
        private void DashboardMainPanel_Load(object sender, EventArgs e)
        {
            try
            {
                // The default splitter sits at three quarters of the width, at least 1; for
                // example, 933 becomes 699.
                double minDist = Math.Max(_MainSplitPanel.Width * 0.75, 1);
                double dist = minDist;
                // A stored ratio is used only when positive; for example, 0.55 * 933 = 513.15,
                // which becomes 513.
                if (_DashboardConfiguration.SpliterPos > 0.0f)
                {
                    dist = _DashboardConfiguration.SpliterPos * _MainSplitPanel.Width;
                    if (dist < 1)
                    {
                        dist = minDist;
                    }
                }
                // SplitterDistance throws when the value breaks the panel minimum sizes. The catch
                // keeps the designer value in that case.
                _MainSplitPanel.SplitterDistance = (int)dist;
            }
            catch
            {
            }
            // The handler is attached only after the initial distance is set, so restoring the
            // position does not overwrite the saved ratio.
            _MainSplitPanel.SplitterMoved += OnSplitterMoved;
        }

        /// <summary>
        /// Event handler for dashboard sizing event.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnSplitterMoved(object sender, SplitterEventArgs e)
        {
            if (_MainSplitPanel.Width > 0)
            {
                // The position is saved as a fraction of the width, so it scales to a different
                // window size; for example, 514 / 933 gives about 0.551.
                _DashboardConfiguration.SpliterPos = (double)_MainSplitPanel.SplitterDistance /
                                                 _MainSplitPanel.Width;
            }
            else
            {
                // A width of zero stores -1, which the load step treats as "no saved position".
                _DashboardConfiguration.SpliterPos = -1;
            }
        }

        #endregion Event Handlers
    }
}
