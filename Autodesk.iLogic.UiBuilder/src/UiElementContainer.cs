using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// An element that holds others: a group, a tab group (each of its items is a tab), a row, a
	/// picture folder, the form itself. Its items and those of its specification change together.
	/// </summary>
	public class UiElementContainer : UiElement
	{
		private readonly List<UiElement> m_items = new List<UiElement>();

		public UiElementContainer(UiElementContainerSpec spec)
			: base(spec)
		{
			foreach (UiElementSpec item in spec.Items)
			{
				UiElement element = Create(item);
				element.Parent = this;
				m_items.Add(element);
			}
		}

		public new UiElementContainerSpec Spec => (UiElementContainerSpec)base.Spec;

		public ReadOnlyCollection<UiElement> Items => m_items.AsReadOnly();

		public int ItemCount => m_items.Count;

		public void Add(UiElement item)
		{
			Insert(m_items.Count, item);
		}

		public void Insert(int index, UiElement item)
		{
			item.Parent?.Remove(item);
			m_items.Insert(index, item);
			Spec.Items.Insert(index, item.Spec);
			item.Parent = this;
		}

		/// <summary>
		/// Removes the element from the container that holds it, here or at any depth below.
		/// </summary>
		public bool Remove(UiElement item)
		{
			UiElementContainer parent = item.Parent;
			if (parent == null || !parent.m_items.Remove(item))
				return false;
			parent.Spec.Items.Remove(item.Spec);
			item.Parent = null;
			return true;
		}

		/// <summary>
		/// This element and every element below it.
		/// </summary>
		public IEnumerable<UiElement> Descendants()
		{
			foreach (UiElement item in m_items)
			{
				yield return item;
				if (item is UiElementContainer container)
				{
					foreach (UiElement inner in container.Descendants())
						yield return inner;
				}
			}
		}

		internal override Control CreateControl(UiLayoutControl layout)
		{
			switch (Spec)
			{
				case ControlTabGroupSpec _:
					return CreateTabs(layout);
				case ControlRowSpec _:
					return CreateItemsPanel(layout, FlowDirection.LeftToRight);
				case PictureFolderSpec _:
					return PictureControl.CreateFolder(this, layout);
				case ControlGroupSpec group:
					// The box follows the size of its items.
					var box = new GroupBox { Text = Name };
					Control items = CreateItemsPanel(layout, FlowDirection.TopDown);
					items.Location = new Point(6, 18);
					box.Controls.Add(items);
					void Fit() => box.Size = new Size(items.Right + 6, items.Bottom + 6);
					items.Size = items.GetPreferredSize(Size.Empty);
					Fit();
					items.SizeChanged += (sender, e) => Fit();
					return box;
				default:
					return CreateItemsPanel(layout, FlowDirection.TopDown);
			}
		}

		internal Control CreateItemsPanel(UiLayoutControl layout, FlowDirection direction)
		{
			var panel = new FlowLayoutPanel
			{
				FlowDirection = direction,
				WrapContents = false,
				AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink,
				Margin = new Padding(0),
			};
			foreach (UiElement item in m_items)
				panel.Controls.Add(item.CreateControl(layout));
			return panel;
		}

		// Each item is a tab: a container shows its items on its page, another element stands alone.
		private Control CreateTabs(UiLayoutControl layout)
		{
			var tabs = new TabControl();
			Size largest = new Size(120, 40);
			foreach (UiElement item in m_items)
			{
				var page = new TabPage(item.Name) { Tag = item };
				Control content = item is UiElementContainer container && !(container.Spec is ControlTabGroupSpec)
					? container.CreateItemsPanel(layout, FlowDirection.TopDown)
					: item.CreateControl(layout);
				content.Location = new Point(3, 3);
				page.Controls.Add(content);
				tabs.TabPages.Add(page);
				Size preferred = content.GetPreferredSize(Size.Empty);
				largest = new Size(System.Math.Max(largest.Width, preferred.Width), System.Math.Max(largest.Height, preferred.Height));
			}
			tabs.Size = new Size(largest.Width + 16, largest.Height + 36);
			return tabs;
		}
	}
}
