/*
 * Holds the size and state of the owner form's docked region. Initialize first asks the app window
 * for them through the owner. If that does not answer 'M', it falls back to registry values named
 * after the owner's layout key with "_Size" and "_State" appended. Store writes values under those
 * names. Initialize records the layout key that RegistrySave uses, so Store called before it
 * writes names that have an empty key prefix.
 */
using System;
using Microsoft.Win32;

namespace ObroVik.OL
{
	internal class AdxFormRegion
	{
		ADXForm Owner;
		AdxRegionParam _obdelixRegionParam = new AdxRegionParam();
		string _obdelixLayoutKey = "";
		int fSize;
		AdxRegionState fState;

		public AdxFormRegion(ADXForm AOwner)
		{
			Owner = AOwner;
			fSize = 0;
			fState = AdxRegionState.ssUnknown;
		}

		public int Size
		{
			get
			{
				return fSize;
			}
			set
			{
				if (value != fSize)
					fSize = value;
			}
		}

		public AdxRegionState State
		{
			get
			{
				return fState;
			}
			set
			{
				if (value != fState)
					fState = value;
			}
		}

		public void Initialize()
		{
			// With no known state the request defaults to normal, which stands if neither the
			// reply nor the registry supplies one.
			if (fState == AdxRegionState.ssUnknown)
				this._obdelixRegionParam.State = AdxRegionState.ssNormal;
			switch (this.Owner.AdxLayout)
			{
				case ADXWindowLayout.Left:
				case ADXWindowLayout.Right:
					// The request starts from the owner's current width for side layouts, or its
					// height for top and bottom layouts.
					this._obdelixRegionParam.Size = this.Owner.Width;
					break;
				case ADXWindowLayout.Top:
				case ADXWindowLayout.Bottom:
					this._obdelixRegionParam.Size = this.Owner.Height;
					break;
			}
			_obdelixLayoutKey = this.Owner.AdxLayoutKey();
			int MsgResult = Owner.SendMessageToAppWindowWithYourRegionSize(ref _obdelixRegionParam).ToInt32();
			if (MsgResult != 'M')
				this.RegistryLoad(ref _obdelixRegionParam);
			fState = this._obdelixRegionParam.State;
			fSize = this._obdelixRegionParam.Size;

			// Any state whose numeric value is above 2 is treated as normal.
			if ((int)fState > 2)
				fState = AdxRegionState.ssNormal;
		}

		public void Store(int ASize, AdxRegionState AState)
		{
			_obdelixRegionParam.Size = ASize;
			_obdelixRegionParam.State = AState;
			this.RegistrySave(_obdelixRegionParam);
		}

		private bool RegistryLoad(ref AdxRegionParam ARegion)
		{
			RegistryKey registryKey = null;
			bool isSuccess = false;
			object obj = null;
			try
			{
				string AKey = this.Owner.AdxLayoutKey();
				this._obdelixLayoutKey = AKey;
				registryKey = this.Owner.AdxRegistryKey();
				if (registryKey != null)
				{
					obj = registryKey.GetValue(AKey + "_Size", null);
					if (obj != null)
					{
						// Loading counts as successful only when a size value exists. A missing
						// state leaves the earlier state in place, and a value that is not a
						// 32-bit integer makes the cast throw.
						ARegion.Size = (Int32)obj;
						isSuccess = true;
					}
					obj = registryKey.GetValue(AKey + "_State", null);
					if (obj != null)
						ARegion.State = (AdxRegionState)obj;
				}
			}
			finally
			{
				if (registryKey != null)
					((IDisposable)registryKey).Dispose();
			}
			return isSuccess;
		}

		private bool RegistrySave(AdxRegionParam ARegion)
		{
			RegistryKey registryKey = null;
			bool isSuccess = false;
			try
			{
				string AKey = this._obdelixLayoutKey;

				registryKey = Owner.AdxRegistryKey();
				if (registryKey != null)
				{
					registryKey.SetValue(AKey + "_Size", ARegion.Size);
					registryKey.SetValue(AKey + "_State", (int)ARegion.State);
					isSuccess = true;
				}
			}
			finally
			{
				if (registryKey != null)
					((IDisposable)registryKey).Dispose();
			}
			return isSuccess;
		}
	}
}
