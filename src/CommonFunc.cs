/*
 * Static helpers that tie two WPF controls of the same kind together, and that make detached
 * copies of a control. Each binding helper builds a TwoWay Binding. Its Source is the first
 * control and its path is one dependency property, and it is set on that same property of the
 * second control. The second control therefore starts with the first control's value, and later
 * changes on either side reach the other. The two copy methods serialize a control to a XAML
 * string and read it back into a new element tree.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace IxbeZo
{
    /// <summary>
    /// 常用方法
    /// </summary>
    public class CommonFunc
    {
        /// <summary>
        /// Creates an instance with no state; all helpers below are static and are called through
        /// the class name.
        /// </summary>
        public CommonFunc() { }

        /// <summary>
        /// 控件之间数据绑定
        /// </summary>
        /// <param name="sourceCtrl">数据源控件</param> 
        /// <param name="targetCtrl">绑定目标控件</param> 
        public static void SetBinding2ComboBox(ComboBox sourceCtrl, ComboBox targetCtrl)
        {
            //创建一个绑定，到源ComboBox的SelectedItem属性
            Binding bindingData = new Binding()
            {
                Path = new System.Windows.PropertyPath(System.Windows.Controls.Primitives.Selector.SelectedItemProperty),
                Source = sourceCtrl,
                Mode = BindingMode.TwoWay  //绑定双向数据传递
            };

            //绑定
            targetCtrl.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, bindingData);
        }

        /// <summary>
        /// With a TwoWay binding on TextBox.Text the default update trigger is LostFocus, so typing
        /// in the target reaches the source only when the target loses focus, while changes to the
        /// source show in the target at once.
        /// </summary>
        public static void SetBinding2TextBox(TextBox sourceCtrl, TextBox targetCtrl)
        {
            //创建一个绑定，到源TextBox的Text属性
            Binding bindingData = new Binding()
            {
                Path = new System.Windows.PropertyPath(TextBox.TextProperty),
                Source = sourceCtrl,
                Mode = BindingMode.TwoWay  //绑定双向数据传递
            };

            //绑定
            targetCtrl.SetBinding(TextBox.TextProperty, bindingData);
        }

        /// <summary>
        /// When the binding is set, the target's Text is replaced by the source's Text; calling
        /// SetBinding again on the same target and property replaces the earlier binding rather
        /// than adding a second one.
        /// </summary>
        public static void SetBinding2TextBlock(TextBlock sourceCtrl, TextBlock targetCtrl)
        {
            //创建一个绑定，到源TextBlock的Text属性
            Binding bindingData = new Binding()
            {
                Path = new System.Windows.PropertyPath(TextBlock.TextProperty),
                Source = sourceCtrl,
                Mode = BindingMode.TwoWay  //绑定双向数据传递
            };

            //绑定
            targetCtrl.SetBinding(TextBlock.TextProperty, bindingData);
        }

        //备用
        public static void SetBinding2TextBlock2(TextBlock sourceCtrl, TextBlock targetCtrl)
        {
            //创建一个绑定，到源TextBlock的BaselineOffset属性
            Binding bindingData = new Binding()
            {
                Path = new System.Windows.PropertyPath(TextBlock.BaselineOffsetProperty),
                Source = sourceCtrl,
                Mode = BindingMode.TwoWay  //绑定双向数据传递
            };

            //绑定
            targetCtrl.SetBinding(TextBlock.BaselineOffsetProperty, bindingData);
        }

        /// <summary>
        /// The target slider coerces the incoming Value into its own Minimum..Maximum range, so the
        /// target's range needs to match the source's, as the user control in this program sets
        /// before binding; e.g. a source Value of 40 shows as 10 in a target left at the default
        /// 0–10 range.
        /// </summary>
        public static void SetBinding2Slider(Slider sourceCtrl, Slider targetCtrl)
        {
            //创建一个绑定，到源Slider的Value属性
            Binding bindingData = new Binding()
            {
                Path = new System.Windows.PropertyPath(Slider.ValueProperty),
                Source = sourceCtrl,
                Mode = BindingMode.TwoWay  //绑定双向数据传递
            };

            //绑定
            targetCtrl.SetBinding(Slider.ValueProperty, bindingData);
        }

        /// <summary>
        /// IsChecked is a nullable bool, so the indeterminate null state also passes across the
        /// binding, not only true and false.
        /// </summary>
        public static void SetBinding2RadioBtn(RadioButton sourceCtrl, RadioButton targetCtrl)
        {
            //创建一个绑定，到源RadioButton的IsChecked属性
            Binding bindingData = new Binding()
            {
                Path = new System.Windows.PropertyPath(RadioButton.IsCheckedProperty),
                Source = sourceCtrl,
                Mode = BindingMode.TwoWay  //绑定双向数据传递
            };

            //绑定
            targetCtrl.SetBinding(RadioButton.IsCheckedProperty, bindingData);
        }

        /// <summary>
        /// Same binding for any dependency property the caller passes; one property object names
        /// both the source path and the target slot, so it must be defined on or inherited by
        /// RadioButton.
        /// </summary>
        public static void SetBinding2RadioBtn(RadioButton sourceCtrl, RadioButton targetCtrl, System.Windows.DependencyProperty property)
        {
            //创建一个绑定，到源RadioButton的指定属性
            Binding bindingData = new Binding()
            {
                Path = new System.Windows.PropertyPath(property),
                Source = sourceCtrl,
                Mode = BindingMode.TwoWay  //绑定双向数据传递
            };

            //绑定
            targetCtrl.SetBinding(property, bindingData);
        }


        /// <summary>
        /// Label form of the general binding: the property argument picks what is shared, e.g.
        /// ContentProperty to keep two labels showing the same content.
        /// </summary>
        public static void SetBinding2Label(System.Windows.Controls.Label sourceCtrl, System.Windows.Controls.Label targetCtrl, System.Windows.DependencyProperty property)
        {
            //创建一个绑定，到源Label的指定属性
            Binding bindingData = new Binding()
            {
                Path = new System.Windows.PropertyPath(property),
                Source = sourceCtrl,
                Mode = BindingMode.TwoWay  //绑定双向数据传递
            };

            //绑定
            targetCtrl.SetBinding(property, bindingData);
        }

        //第二种实现复制控件-复杂控件资源丢失，4ms
        /// <summary>
        /// 克隆控件
        /// </summary>
        /// <param name="sourceCtrl">原始控件</param>
        /// <returns>克隆之后的控件</returns>
        public static System.Windows.UIElement SerializeControl(System.Windows.UIElement sourceCtrl)
        {
            //在读取某个对象时模拟XAML节点   
            string strTmp = System.Windows.Markup.XamlWriter.Save(sourceCtrl);

            // XamlWriter.Save records the element's current property values but not its event
            // handlers, so the copy comes back with no handlers from the source attached.
            System.IO.StringReader stringReader = new System.IO.StringReader(strTmp);
            // The XAML text is read back through an XmlReader over a StringReader, which hands
            // XamlReader.Load a stream of XML nodes.
            System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(stringReader);

            // Load builds a brand-new element tree with no parent, so the result can be added to a
            // panel while the source stays where it is.
            System.Windows.UIElement control = (System.Windows.UIElement)System.Windows.Markup.XamlReader.Load(xmlReader);
            return control;
        }

        //第三种实现复制控件-复杂控件资源丢失， 100ms
        /// <summary>
        /// 克隆控件
        /// </summary>
        /// <param name="sourceCtrl">原始控件</param>
        /// <returns>克隆之后的控件</returns>
        public static System.Windows.UIElement SerializeControl2(System.Windows.UIElement sourceCtrl)
        {
            //在读取某个对象时模拟XAML节点   
            string tmp = System.Windows.Markup.XamlWriter.Save(sourceCtrl);
            // Parse takes the XAML string directly and builds the same kind of detached copy as
            // SerializeControl without creating the readers by hand.
            System.Windows.UIElement control = (System.Windows.UIElement)System.Windows.Markup.XamlReader.Parse(tmp);
            return control;
        }
    }



}
