// Stand-in for the maker's CustomControlLibrary, which is not in the project: only the
// NumericUpDown that RenvaZo's parameter views use (Value, bound two-way, and ValueChanged).
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace CustomControlLibrary
{
    public class NumericUpDown : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(NumericUpDown));

        private readonly TextBox m_textBox = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        public NumericUpDown()
        {
            RepeatButton btnUp = new RepeatButton { Content = "▲", FontSize = 6 };
            RepeatButton btnDown = new RepeatButton { Content = "▼", FontSize = 6 };
            btnUp.Click += (s, e) => Value++;
            btnDown.Click += (s, e) => Value--;
            m_textBox.LostFocus += (s, e) => CommitText();
            m_textBox.LostKeyboardFocus += (s, e) => CommitText();
            m_textBox.KeyDown += (s, e) => { if (e.Key == Key.Enter) CommitText(); };
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            Grid.SetRowSpan(m_textBox, 2);
            Grid.SetColumn(btnUp, 1);
            Grid.SetColumn(btnDown, 1);
            Grid.SetRow(btnDown, 1);
            grid.Children.Add(m_textBox);
            grid.Children.Add(btnUp);
            grid.Children.Add(btnDown);
            Content = grid;
            m_textBox.Text = Value.ToString(CultureInfo.CurrentCulture);
        }

        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<decimal> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private void CommitText()
        {
            decimal dValue;
            if (decimal.TryParse(m_textBox.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out dValue))
                Value = dValue;
            else
                m_textBox.Text = Value.ToString(CultureInfo.CurrentCulture);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)d;
            nud.m_textBox.Text = ((decimal)e.NewValue).ToString(CultureInfo.CurrentCulture);
            nud.RaiseEvent(new RoutedPropertyChangedEventArgs<decimal>((decimal)e.OldValue, (decimal)e.NewValue, ValueChangedEvent));
        }
    }
}
