using System;
using System.Windows.Forms;

namespace ObroVik.OL {
	/// <summary>
	/// Records, for each virtual key, whether it was last seen down or up.
	/// </summary>
	internal class OBDELIXAuditKeys {	
		internal AuditKey[] Items;
		private byte Index = 0;
		
		internal OBDELIXAuditKeys() {
			// There are 255 slots (0 to 254), indexed by the low byte of the key code.
			Items = new AuditKey[0xFF];
			for (int i = 0; i < 0xFF; i++) {
				Items[i].State = AuditKeyState.csReleased;
				Items[i].EnableAction = false;
			}
		}
		
		/// <summary>
		/// Bits 30 and 31 of the keystroke flags are the previous-state and transition bits;
		/// 0xC0000000 means the key is being released.
		/// </summary>
		internal void UpdateKeyState(Keys keyPressed, uint KeyParam) {
			Index = (byte)keyPressed;
			// This matches a first press (00) and an autorepeat (01), but the state changes only
			// on the first press.
			if (((KeyParam & 0xC0000000) == 0x40000000) || ((KeyParam & 0xC0000000) == 0x00000000))
				if (Items[Index].State != AuditKeyState.csPressed) {
					Items[Index].State = AuditKeyState.csPressed;
					Items[Index].EnableAction = true;
				}

			if (((KeyParam & 0xC0000000) == 0xC0000000) && (Items[Index].State != AuditKeyState.csReleased)) {
				Items[Index].State = AuditKeyState.csReleased;
				Items[Index].EnableAction = true;
			}
		}
	}
}
