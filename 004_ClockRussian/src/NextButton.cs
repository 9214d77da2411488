using System.Windows.Forms;

internal class CloseButton : NextButton {

    public CloseButton() : base(false) {
    }
}

internal class PlusButton : NextButton {

    public PlusButton() : base(true) {
    }
}
