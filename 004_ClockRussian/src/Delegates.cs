/*
 * Callback signatures for showing alarms, supplying strings, accepting changes, menu picks.
 */
using System.Windows.Forms;

namespace FontsClock
{
   delegate void ShowAlarm(AlarmInfo alarm, bool prior);
   delegate string StringCallback();
   delegate void AcceptChanges(byte reason);
   delegate void MenuItemSelect(MenuItem mi);
}
