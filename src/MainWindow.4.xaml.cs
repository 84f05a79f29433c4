/*
 * Builds the navigation tree of a WPF window for several motor-project variants. Each method
 * creates its own PropertyNodeItem objects and hands them to treeView1. Every method follows the
 * same pattern: create a top-level node with FOLDER_ICON, attach child nodes with TAG_ICON through
 * the parent's Children collection, add the parent to a fresh local list, and finally assign that
 * list to treeView1.ItemsSource. The methods share no state apart from treeView1 and the two icon
 * members, so whichever one runs last decides the tree that is bound. The first method gives nodes
 * a descriptive Name; the others give each node an ArticleId equal to the position of its
 * top-level node in the list, and children copy their parent's number.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
/// <summary>
/// Builds the widest tree here: eight top-level folders. The first four hold three, four, four and
/// two tagged children, and the last four (Protect&amp;Other, Display, OnOff, Download) have none.
/// Nodes in this method get a Name sentence but no ArticleId, so ArticleId keeps whatever value
/// PropertyNodeItem starts with.
/// </summary>
private void ShowTreeView()
        {
            // A new list is created on every call, so calling the method twice rebuilds the nodes
            // rather than appending to the earlier tree.
            List<PropertyNodeItem> MotorProjectSetting = new List<PropertyNodeItem>();

            // In this method FOLDER_ICON marks top-level nodes and TAG_ICON marks the nodes placed
            // under them.
            PropertyNodeItem SensorBasic = new PropertyNodeItem()
            {
                DisplayName = "SensorBasic",
                Name = "This is the setting of hall parameters",
                Icon = FOLDER_ICON,
            };

            PropertyNodeItem HallParamCfg = new PropertyNodeItem()
            {
                DisplayName = "HallParamCfg",
                Name = "It is the config of some hall parameters",
                Icon = TAG_ICON,
            };

            PropertyNodeItem HallLeadAngleCfg = new PropertyNodeItem()
            {
                DisplayName = "HallLeadAngleCfg",
                Name = "It is the config of some hall parameters",
                Icon = TAG_ICON,
            };

            PropertyNodeItem HallLACurve = new PropertyNodeItem()
            {
                DisplayName = "HallLACurve",
                Name = "It is the config of some hall parameters",
                Icon = TAG_ICON,
            };
            // Children are attached in this order, and the TreeView lists items in collection
            // order, so reordering these Add calls reorders the entries under SensorBasic. This
            // relies on Children being usable straight after construction, because nothing here
            // creates it.
            SensorBasic.Children.Add(HallParamCfg);
            SensorBasic.Children.Add(HallLeadAngleCfg);
            SensorBasic.Children.Add(HallLACurve);
            // The parent joins the root list only after its children are attached. Either order
            // gives the same tree here, because the list is not bound until the end of the method.
            MotorProjectSetting.Add(SensorBasic);//添加到集合中

            PropertyNodeItem SensorlessBasic = new PropertyNodeItem()
            {
                DisplayName = "SensorlessBasic",
                Name = "This is the setting of basic parameters",
                Icon = FOLDER_ICON,
            };

            PropertyNodeItem Motor_Hardware = new PropertyNodeItem()
            {
                DisplayName = "Motor & Hardware",
                Name = "It is the config of motor parameters.",
                Icon = TAG_ICON,
            };

            PropertyNodeItem FOCCfg = new PropertyNodeItem()
            {
                DisplayName = "FOC Parameter",
                Name = "It is the config of FOC parameters",
                Icon = TAG_ICON,
            };

            PropertyNodeItem StartUp = new PropertyNodeItem()
            {
                DisplayName = "Startup",
                Name = "It is the config of start current",
                Icon = TAG_ICON,
            };

            PropertyNodeItem RunCfg = new PropertyNodeItem()
            {
                DisplayName = "Run",
                Name = "It is the config of running",
                Icon = TAG_ICON,
            };
            SensorlessBasic.Children.Add(Motor_Hardware);
            SensorlessBasic.Children.Add(FOCCfg);
            SensorlessBasic.Children.Add(StartUp);
            SensorlessBasic.Children.Add(RunCfg);
            MotorProjectSetting.Add(SensorlessBasic);

            // Identifiers differ from the DisplayName values (ExtendFunction carries Function,
            // OTHERCfg carries SpeedCtrl, PROTECTCfg carries FG & RD). Finding a node by its label
            // therefore means matching DisplayName, not the variable name.
            PropertyNodeItem ExtendFunction = new PropertyNodeItem()
            {
                DisplayName = "Function",
                Name = "This is the setting of advanced parameters",
                Icon = FOLDER_ICON,
            };

            PropertyNodeItem RPD_Align = new PropertyNodeItem()
            {
                DisplayName = "RPD & Align",
                Name = "It is the config of align",
                Icon = TAG_ICON,
            };

            PropertyNodeItem RSDCfg = new PropertyNodeItem()
            {
                DisplayName = "RSD",
                Name = "It is the config of Wind parameter",
                Icon = TAG_ICON,
            };
            PropertyNodeItem PROTECTCfg = new PropertyNodeItem()
            {
                DisplayName = "FG & RD",
                Name = "It is the config of protection parameters",
                Icon = TAG_ICON,
            };

            PropertyNodeItem OTHERCfg = new PropertyNodeItem()
            {
                DisplayName = "SpeedCtrl",
                Name = "It is the config of others control info",
                Icon = TAG_ICON,
            };
            ExtendFunction.Children.Add(RPD_Align);
            ExtendFunction.Children.Add(RSDCfg);
            ExtendFunction.Children.Add(PROTECTCfg);
            ExtendFunction.Children.Add(OTHERCfg);
            MotorProjectSetting.Add(ExtendFunction);

            // Fourth folder, holding CurveCfg1 and CurveCfg2 in that order.
            PropertyNodeItem Extend_Curve = new PropertyNodeItem()
            {
                DisplayName = "Curve",
                Name = "This is the setting of extend & curve parameters",
                Icon = FOLDER_ICON,
            };

            PropertyNodeItem EXTENDCfg1 = new PropertyNodeItem()
            {
                DisplayName = "CurveCfg1",
                Name = "It is the config of some extend parameters",
                Icon = TAG_ICON,
            };

            PropertyNodeItem EXTENDCfg2 = new PropertyNodeItem()
            {
                DisplayName = "CurveCfg2",
                Name = "It is the config of curve parameter",
                Icon = TAG_ICON,
            };
            Extend_Curve.Children.Add(EXTENDCfg1);
            Extend_Curve.Children.Add(EXTENDCfg2);
            MotorProjectSetting.Add(Extend_Curve);

            // From here on, each folder is added to the root list with no children. These four
            // entries still use FOLDER_ICON, so the icon follows the level, not whether a node has
            // children.
            PropertyNodeItem Protect_OTHER = new PropertyNodeItem()
            {
                DisplayName = "Protect&Other",
                Name = "This is the setting of hall other parameters",
                Icon = FOLDER_ICON,
            };
            MotorProjectSetting.Add(Protect_OTHER);

            PropertyNodeItem Display = new PropertyNodeItem()
            {
                DisplayName = "Display",
                Name = "It shows motor status",
                Icon = FOLDER_ICON,
            };
            MotorProjectSetting.Add(Display);

            PropertyNodeItem OnOff = new PropertyNodeItem()
            {
                DisplayName = "OnOff",
                Name = "It shows how to test motor performance",
                Icon = FOLDER_ICON,
            };
            MotorProjectSetting.Add(OnOff);

            PropertyNodeItem Download = new PropertyNodeItem()
            {
                DisplayName = "Download",
                Name = "It shows how to download and verify efuse",
                Icon = FOLDER_ICON,
            };
            MotorProjectSetting.Add(Download);

            // Binding happens once, after the whole list is built. A List<T> raises no change
            // notifications, so nodes added to MotorProjectSetting after this line would not
            // appear until ItemsSource is assigned again. Assigning also replaces whatever tree
            // another ShowTreeView method bound earlier.
            treeView1.ItemsSource = MotorProjectSetting;
        }

/// <summary>
/// Builds a five-folder tree. ArticleId is 0 for Sensor &amp; Sensorless and its five children, 1
/// for Function &amp; Protect &amp; Other and its five children, then 2, 3 and 4 for the childless
/// Curve, Display and Download folders. No Name is set on these nodes.
/// </summary>
private void ShowTreeView_2HIC_CoolFan()
{
    List<PropertyNodeItem> MotorProjectSetting = new List<PropertyNodeItem>();

    // Each child is added right after it is created, which keeps creation order: HallParamCfg,
    // Motor & Hardware, FOC Parameter, Startup, Run.
    PropertyNodeItem SensorBasic = new PropertyNodeItem()
    {
        DisplayName = "Sensor & Sensorless",
        Icon = FOLDER_ICON,
        ArticleId = 0,
    };

    PropertyNodeItem HallParamCfg = new PropertyNodeItem()
    {
        DisplayName = "HallParamCfg",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    SensorBasic.Children.Add(HallParamCfg);

    PropertyNodeItem Motor_Hardware = new PropertyNodeItem()
    {
        DisplayName = "Motor & Hardware",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    SensorBasic.Children.Add(Motor_Hardware);

    PropertyNodeItem FOCCfg = new PropertyNodeItem()
    {
        DisplayName = "FOC Parameter",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    SensorBasic.Children.Add(FOCCfg);

    PropertyNodeItem StartUp = new PropertyNodeItem()
    {
        DisplayName = "Startup",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    SensorBasic.Children.Add(StartUp);

    PropertyNodeItem RunCfg = new PropertyNodeItem()
    {
        DisplayName = "Run",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    SensorBasic.Children.Add(RunCfg);

    MotorProjectSetting.Add(SensorBasic);//添加到集合中

    // ArticleId 1 is repeated on this folder and on every child added to it, so a node's number
    // tells which top-level group it sits under. A new child keeps that pattern only if it is also
    // given 1.
    PropertyNodeItem Motor_Driver_Protect = new PropertyNodeItem()
    {
        DisplayName = "Function & Protect & Other",
        Icon = FOLDER_ICON,
        ArticleId = 1,
    };

    PropertyNodeItem RSDCfg = new PropertyNodeItem()
    {
        DisplayName = "RSD",
        Icon = TAG_ICON,
        ArticleId = 1,
    };
    Motor_Driver_Protect.Children.Add(RSDCfg);

    PropertyNodeItem PROTECTCfg = new PropertyNodeItem()
    {
        DisplayName = "FG & RD",
        Icon = TAG_ICON,
        ArticleId = 1,
    };
    Motor_Driver_Protect.Children.Add(PROTECTCfg);

    PropertyNodeItem OTHERCfg = new PropertyNodeItem()
    {
        DisplayName = "SpeedCtrl",
        Icon = TAG_ICON,
        ArticleId = 1,
    };
    Motor_Driver_Protect.Children.Add(OTHERCfg);

    PropertyNodeItem Protect = new PropertyNodeItem()
    {
        DisplayName = "Protection",
        Icon = TAG_ICON,
        ArticleId = 1,
    };
    Motor_Driver_Protect.Children.Add(Protect);

    // OtherCfg and the earlier OTHERCfg differ only in letter case. C# treats them as two distinct
    // locals, so this is a fifth, separate child labelled Other Cfg.
    PropertyNodeItem OtherCfg = new PropertyNodeItem()
    {
        DisplayName = "Other Cfg",
        Icon = TAG_ICON,
        ArticleId = 1,
    };
    Motor_Driver_Protect.Children.Add(OtherCfg);

    MotorProjectSetting.Add(Motor_Driver_Protect);//添加到集合中

    // Curve has no children in this variant, unlike the first method where it holds CurveCfg1 and
    // CurveCfg2.
    PropertyNodeItem Curve = new PropertyNodeItem()
    {
        DisplayName = "Curve",
        Icon = FOLDER_ICON,
        ArticleId = 2,
    };
    MotorProjectSetting.Add(Curve);

    PropertyNodeItem Display = new PropertyNodeItem()
    {
        DisplayName = "Display",
        Icon = FOLDER_ICON,
        ArticleId = 3,
    };
    MotorProjectSetting.Add(Display);

    PropertyNodeItem Download = new PropertyNodeItem()
    {
        DisplayName = "Download",
        Icon = FOLDER_ICON,
        ArticleId = 4,
    };
    MotorProjectSetting.Add(Download);

    // Replaces any previously bound tree with this five-folder one.
    treeView1.ItemsSource = MotorProjectSetting;
}

/// <summary>
/// Builds a four-folder tree: Sensorless Function with five children (ArticleId 0), Curve with
/// three children (ArticleId 1), then childless Display (2) and Download (3).
/// </summary>
private void ShowTreeView_RoboticVacuum()
{
    List<PropertyNodeItem> MotorProjectSetting = new List<PropertyNodeItem>();

    PropertyNodeItem BasicCfg = new PropertyNodeItem()
    {
        DisplayName = "Sensorless Function",
        Icon = FOLDER_ICON,
        ArticleId = 0,
    };

    PropertyNodeItem Motor_Hardware = new PropertyNodeItem()
    {
        DisplayName = "Motor & Hardware",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    BasicCfg.Children.Add(Motor_Hardware);

    // One node here carries the FOC, FG and RSD labels together, which other methods spread over
    // separate nodes.
    PropertyNodeItem FOCCfg = new PropertyNodeItem()
    {
        DisplayName = "FOC & FG & RSD",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    BasicCfg.Children.Add(FOCCfg);

    PropertyNodeItem StartUp = new PropertyNodeItem()
    {
        DisplayName = "Startup",
        Icon = TAG_ICON,
     ArticleId = 0,
    };
    BasicCfg.Children.Add(StartUp);

    PropertyNodeItem RunCfg = new PropertyNodeItem()
    {
        DisplayName = "Run",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    BasicCfg.Children.Add(RunCfg);

    PropertyNodeItem PROTECTCfg = new PropertyNodeItem()
    {
        DisplayName = "Protection & Other",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    // Protection & Other is the last child, after Startup and Run.
    BasicCfg.Children.Add(PROTECTCfg);

    MotorProjectSetting.Add(BasicCfg);//添加到集合中

    PropertyNodeItem Curve = new PropertyNodeItem()
    {
        DisplayName = "Curve",
        Icon = FOLDER_ICON,
        ArticleId = 1,
    };

    PropertyNodeItem EXTENDCfg1 = new PropertyNodeItem()
    {
        DisplayName = "CurveCfg1",
        Icon = TAG_ICON,
        ArticleId = 1,
    };
    Curve.Children.Add(EXTENDCfg1);

    PropertyNodeItem EXTENDCfg2 = new PropertyNodeItem()
    {
        DisplayName = "CurveCfg2",
        Icon = TAG_ICON,
        ArticleId = 1,
    };
    Curve.Children.Add(EXTENDCfg2);

    // This child has the same DisplayName as its parent folder. The two are still separate
    // objects, so the tree holds a repeated label, not a repeated reference.
    PropertyNodeItem EXTENDCfg = new PropertyNodeItem()
    {
        DisplayName = "Curve",
        Icon = TAG_ICON,
        ArticleId = 1,
    };
    Curve.Children.Add(EXTENDCfg);

    MotorProjectSetting.Add(Curve);

    PropertyNodeItem Display = new PropertyNodeItem()
    {
        DisplayName = "Display",
        Icon = FOLDER_ICON,
        ArticleId = 2,
    };
    MotorProjectSetting.Add(Display);

    PropertyNodeItem Download = new PropertyNodeItem()
    {
        DisplayName = "Download",
        Icon = FOLDER_ICON,
        ArticleId = 3,
    };
    MotorProjectSetting.Add(Download);

    // Binds the finished list and drops the earlier tree, if any, from the control.
    treeView1.ItemsSource = MotorProjectSetting;
}

/// <summary>
/// Same four-folder layout as the robotic-vacuum method, but Curve has no children, so only the
/// first folder has children. That folder and its five children take ArticleId 0; Curve, Display
/// and Download take 1, 2 and 3.
/// </summary>
private void ShowTreeView_2Res_Foc_UVW_AS()
{
    List<PropertyNodeItem> MotorProjectSetting = new List<PropertyNodeItem>();

    PropertyNodeItem SensorlessBasic = new PropertyNodeItem()
    {
        DisplayName = "Sensorless Function",
        Icon = FOLDER_ICON,
        ArticleId = 0,
    };

    PropertyNodeItem Motor_Hardware = new PropertyNodeItem()
    {
        DisplayName = "Motor & Hardware",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    SensorlessBasic.Children.Add(Motor_Hardware);

    // Children are ordered Motor & Hardware, FOC & RSD & FG, Protection, Startup, Run. Protection
    // comes before Startup here, while the other ArticleId methods place their protection node
    // last.
    PropertyNodeItem FOCCfg = new PropertyNodeItem()
    {
        DisplayName = "FOC & RSD & FG",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    SensorlessBasic.Children.Add(FOCCfg);

    PropertyNodeItem PROTECTCfg = new PropertyNodeItem()
    {
        DisplayName = "Protection",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    SensorlessBasic.Children.Add(PROTECTCfg);

    PropertyNodeItem StartUp = new PropertyNodeItem()
    {
        DisplayName = "Startup",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    SensorlessBasic.Children.Add(StartUp);

    PropertyNodeItem RunCfg = new PropertyNodeItem()
    {
        DisplayName = "Run",
        Icon = TAG_ICON,
        ArticleId = 0,
    };
    SensorlessBasic.Children.Add(RunCfg);

    MotorProjectSetting.Add(SensorlessBasic);//添加到集合中

    PropertyNodeItem Extend_Curve = new PropertyNodeItem()
    {
        DisplayName = "Curve",
        Icon = FOLDER_ICON,
        ArticleId = 1,
    };

    MotorProjectSetting.Add(Extend_Curve);

    PropertyNodeItem Display = new PropertyNodeItem()
    {
        DisplayName = "Display",
        Icon = FOLDER_ICON,
        ArticleId = 2
    };
    MotorProjectSetting.Add(Display);

    PropertyNodeItem Download = new PropertyNodeItem()
    {
        DisplayName = "Download",
        Icon = FOLDER_ICON,
        ArticleId = 3
    };
    MotorProjectSetting.Add(Download);

    treeView1.ItemsSource = MotorProjectSetting;
}

/// <summary>
/// Builds a four-folder tree whose first folder carries the DisplayName Sensor Function, although
/// the local is named SensorlessBasic. Its five children, HallParamCfg first, share ArticleId 0,
/// and the childless Curve, Display and Download folders take 1, 2 and 3.
/// </summary>
private void ShowTreeView_2HallSensor_2Res_Foc_AS()
{
    List<PropertyNodeItem> MotorProjectSetting = new List<PropertyNodeItem>();

    PropertyNodeItem SensorlessBasic = new PropertyNodeItem()
    {
        DisplayName = "Sensor Function",
        Icon = FOLDER_ICON,
        ArticleId = 0
    };

    PropertyNodeItem HallParamCfg = new PropertyNodeItem()
    {
        DisplayName = "HallParamCfg",
        Icon = TAG_ICON,
        ArticleId = 0
    };
    SensorlessBasic.Children.Add(HallParamCfg);

    PropertyNodeItem Motor_Hardware = new PropertyNodeItem()
    {
        DisplayName = "Motor & Hardware",
        Icon = TAG_ICON,
        ArticleId = 0
    };
    SensorlessBasic.Children.Add(Motor_Hardware);

    PropertyNodeItem FOCCfg = new PropertyNodeItem()
    {
        DisplayName = "FOC & RSD",
        Icon = TAG_ICON,
        ArticleId = 0
    };
    SensorlessBasic.Children.Add(FOCCfg);

    // Run and Startup are a single node in this method, so there is no separate Startup entry.
    PropertyNodeItem RunCfg = new PropertyNodeItem()
    {
        DisplayName = "Run & Startup",
        Icon = TAG_ICON,
        ArticleId = 0
    };
    SensorlessBasic.Children.Add(RunCfg);

    PropertyNodeItem OtherCfg = new PropertyNodeItem()
    {
        DisplayName = "FG & Protection",
        Icon = TAG_ICON,
        ArticleId = 0
    };
    // FG and Protection share one node, which is the last child of the first folder.
    SensorlessBasic.Children.Add(OtherCfg);

    MotorProjectSetting.Add(SensorlessBasic);

    PropertyNodeItem Extend_Curve = new PropertyNodeItem()
    {
        DisplayName = "Curve",
        Icon = FOLDER_ICON,
        ArticleId = 1
    };

    MotorProjectSetting.Add(Extend_Curve);

    PropertyNodeItem Display = new PropertyNodeItem()
    {
        DisplayName = "Display",
        Icon = FOLDER_ICON,
        ArticleId = 2
    };
    MotorProjectSetting.Add(Display);

    PropertyNodeItem Download = new PropertyNodeItem()
    {
        DisplayName = "Download",
        Icon = FOLDER_ICON,
        ArticleId = 3
    };
    MotorProjectSetting.Add(Download);

    // Assigning the root list is the last step, so the whole tree is in place when the control
    // reads it.
    treeView1.ItemsSource = MotorProjectSetting;
}
    }
}
