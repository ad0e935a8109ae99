/*
 * A plain C# container that coordinates selection among AbstractExtendedButtons in one of three
 * modes. Radio keeps one selected, RadioOrNone allows one or none, and Checkbox lets each button
 * toggle freely. Buttons join through addButton, for example from a handler's setup. The group
 * does not listen to button events itself; selection changes come from selectButton or from
 * handlers calling setSelected and deselectOtherButtons.
 */
using System.Collections.Generic;
using Dradato.Unity.Debugging;

namespace Dradato.Unity.UI.Buttons {
    public class ButtonGroup {

        public enum GroupType {
            Radio,
            RadioOrNone,
            Checkbox
        }

        private GroupType groupType;
        private List<AbstractExtendedButton> buttons;

        public ButtonGroup (GroupType type = GroupType.Radio) {
            groupType = type;
            buttons = new List<AbstractExtendedButton>();
        }

        public List<AbstractExtendedButton> SelectedButtons{
            get{
                // Builds a fresh list on each read; in Radio mode it stops at the first selected
                // button, so at most one comes back.
                List<AbstractExtendedButton> selected = new List<AbstractExtendedButton>();
                foreach(AbstractExtendedButton button in buttons){
                    if(button.IsSelected) {
                        selected.Add(button);
                        if(this.groupType==GroupType.Radio) {
                            break;
                        }
                    }
                }
                return selected;
            }
        }

        public List<AbstractExtendedButton> Buttons {
            get { return this.buttons; }
        }

        public GroupType ButtonGroupType {
            get {return groupType; }
        }

        private AbstractExtendedButton findByName(string btnname){
            foreach(AbstractExtendedButton button in buttons){
                // Matches the GameObject name and returns the first hit; a miss logs an error and
                // returns null, which selectButton ignores.
                if(button.name.Equals(btnname)){
                    return button;
                }
            }
            UnityLogger.Instance.error("no button with name " + btnname + " in this button group");
            return null;
        }

        public bool isRadio(){
            if(groupType==GroupType.Radio)
                return true;
            return false;
        }

        public bool isRadioOrNone() {
            if( groupType==GroupType.RadioOrNone)
                return true;
            return false;
        }


        public void addButton(AbstractExtendedButton btn){
            buttons.Add(btn);
        }

        public void removeButton(AbstractExtendedButton btn) {
            buttons.Remove(btn);
        }

        public void selectButton(string btnname){
            selectButton( findByName(btnname));
        }
        public void selectButton(int index){
            // An index outside the list throws from the List indexer.
            this.selectButton( buttons[index]);
        }

        public void selectButton(AbstractExtendedButton b ){
            if( b==null) {
                return;
            }
            // With DeselectOn2ndClick a repeated select toggles the button off, and in radio modes
            // the other buttons are still cleared.
            if(b.DeselectOn2ndClick) {
                b.setSelected( !b.IsSelected);
            } else {
                b.setSelected(true);
            }
            if(this.groupType==GroupType.Radio || this.groupType==GroupType.RadioOrNone
               ) {
                deselectOtherButtons(b);
            }
        }

        public void deselectAll( bool force=false){
            // Radio groups refuse to end up empty unless force is set.
            if(groupType == GroupType.Radio && !force) {
                return;
            }
            foreach(AbstractExtendedButton button in buttons){
                button.setSelected(false);
            }
        }
        public void deselectOtherButtons(AbstractExtendedButton triggerBtn){
            foreach(AbstractExtendedButton button in buttons){
                if(button!= triggerBtn){
                    button.setSelected(false);
                }
            }
        }
    }
}
