/*
 * Binds the rotation/value edit items (UIMRvec) to records. Several Rvecs sharing a TriadId bind
 * to one record, and each applies only the child element whose TriadDimension attribute equals its
 * own. A value is either driven (a raw driven value is present) or typed. RVECDrivenValueApplying
 * marks the item with the driven value for the length of a using block, so code reacting to the
 * notify event can see it. Writing back adds the value, a window handle and the triad keys.
 */
using System;
using System.Xml;

using Autodesk.UIModel.Preset;
using Autodesk.UIModel.HUD;
using Autodesk.UIModel.FloatingRvec;

namespace Autodesk.UIModel.UIMBinding
{
    public static class UIMRvecUtil
    {
        /// <summary>
        /// Unset gives 0; a stored value must be a boxed int, or the unboxing cast throws
        /// InvalidCastException.
        /// </summary>
        public static int TriadDimension(this UIMRvec rvec)
        {
            var ret = rvec.GetValue("TriadDimension");
            if (ret != null)
            {
                return (int)ret;
            }
            return 0;
        }

		public static string TriadId(this UIMRvec rvec)
		{
			var ret = rvec.GetValue("TriadId");
            // Unset falls back to the item's Id; a stored value that is not a string gives null.
            return (ret == null ? rvec.Id : ret as string);
		}

		public static string GetApplyingDrivenValue(this UIMRvec rvec)
		{
			return rvec.GetValue("IsApplyingDrivenValue") as string;
		}
	}

	/// <summary>
	/// The constructor stores the driven value under "IsApplyingDrivenValue" and Dispose clears it,
	/// so GetApplyingDrivenValue returns it only inside the using block.
	/// </summary>
	class RVECDrivenValueApplying : IDisposable
	{
		UIMRvec RVEC { get; set; }

		public RVECDrivenValueApplying(UIMRvec rvec, string drivenValue)
		{
			RVEC = rvec;
			RVEC.SetValue("IsApplyingDrivenValue", drivenValue);
		}

		public void Dispose()
		{
			RVEC.SetValue("IsApplyingDrivenValue", null);
		}
	}

	public class UIMRvecBinding : UIMItemBinding
	{
		public UIMRvecBinding()
		{
			SourceProperty = "Value";
		}

		public override void InitBinding(UIMItem item)
		{
			base.InitBinding(item);

			var uimRvec = Item as UIMRvec;

			// Since TriadId falls back to Id, SourceId becomes the shared triad id when one is
			// set, so a single record reaches all members of a triad.
			if (!string.IsNullOrEmpty(uimRvec.TriadId()))
			{
				SourceId = uimRvec.TriadId();
			}
		}

		protected override bool _DoUpdate(Autodesk.UIModel.Preset.IPersistDepot source, System.Windows.ResourceDictionary cmdRes)
        {
			UIMRvec rvec = Item as UIMRvec;
			// The cast needs an XML-backed depot, and each child must be an element; otherwise the
			// cast throws, and Update reports false.
			foreach (XmlElement child in ((XmlNodePersistDepot)source).GetChildren())
			{
				string propertyString = child.GetAttribute("TriadDimension");
				if (UIMItemBindingUtil.IsValidProperty(propertyString) && rvec.TriadDimension() == UIMItemBindingUtil.IntFromString(propertyString))
				{
					propertyString = child.GetAttribute("IsActive");
					if (UIMItemBindingUtil.IsValidProperty(propertyString))
					{
						rvec.IsActive = UIMItemBindingUtil.BooleanFromString(propertyString);
					}

					// A non-blank "RawDrivenValue" switches the item to driven mode; anything else
					// clears driven mode and its raw value.
					propertyString = child.GetAttribute("RawDrivenValue");
					if (UIMItemBindingUtil.IsValidProperty(propertyString))
					{
						rvec.IsValueDriven = true;
						rvec.DrivenRawValue = propertyString;
					}
					else
					{
						rvec.IsValueDriven = false;
						rvec.DrivenRawValue = string.Empty;
					}

					propertyString = child.GetAttribute(SourceProperty);
					// A driven value is applied unformatted, even when blank, while the marker
					// holds it, and the notify event fires first. A typed value is applied only
					// when non-blank and passes through GetFormattedText.
					if (rvec.IsValueDriven)
					{
						using (var rvecDrivenValueApplying = new RVECDrivenValueApplying(rvec, propertyString))
						{
							rvec.root_Fire_NotifyEvent(EUIMNotifyCode.SetDrivenValue);
							rvec.SetValueWithoutDelay(propertyString);
						}
					}
					else if (UIMItemBindingUtil.IsValidProperty(propertyString))
					{
						rvec.SetValueWithoutDelay(rvec.GetFormattedText(propertyString));
					}
					propertyString = child.GetAttribute("ValueState");
					if (UIMItemBindingUtil.IsValidProperty(propertyString))
					{
						var valueState = UIMItemBindingUtil.BooleanFromString(propertyString);
						rvec.ErrorState = valueState ? UIMItem.UIMErrorState.Normal : UIMItem.UIMErrorState.Error;
					}
				}
			}

			return true;
		}
        
		protected override void _DoUpdateSource(Autodesk.UIModel.Preset.IPersistDepot source)
		{
			UIMRvec item = Item as UIMRvec;
			if (item == null)
				return;

            source.SetProperty(SourceProperty, (Item as UIMRvec).Value);
            ulong hwnd = 0;
            // The handle comes from the floating controller while it is registering, otherwise
            // from the HUD, and is written in decimal.
            if (FloatingRvecControler.Instance.DoRegister == true)
            {
                hwnd = FloatingRvecControler.Instance.WindowHandle;
            }
            else
            {
                hwnd = HUDController.Instance.WindowHandle;
            }
            source.SetProperty("HudHandle", hwnd.ToString());
			source.SetProperty("IsActive", UIMItemBindingUtil.BooleanToString((Item as UIMRvec).IsActive));
			source.SetProperty("Toleranced", UIMItemBindingUtil.BooleanToString((Item as UIMRvec).Toleranced));
			source.SetProperty("ValueState", UIMItemBindingUtil.BooleanToString(item.ErrorState == UIMItem.UIMErrorState.Normal));

			// TriadId falls back to Id, so these keys are written whenever either one is
			// non-empty.
			if (!string.IsNullOrEmpty(item.TriadId()))
			{
				source.SetProperty("TriadId", item.TriadId());
				source.SetProperty("TriadDimension", UIMItemBindingUtil.IntToString(item.TriadDimension()));
			}
		}
	}

	class UIMRvecBindingFactory : UIMItemBindingFactory
	{
		public UIMRvecBindingFactory()
			: base(typeof(UIMRvec))
		{
		}

		protected override UIMItemBinding _CreateBinding(UIMItem item)
		{
			return new UIMRvecBinding();
		}
	}
}
