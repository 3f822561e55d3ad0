namespace IxvoTia.Wo5.GUITools
{
    public partial class OKCheckListBox
    {
        private global::System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            components = new global::System.ComponentModel.Container();
        }
    }
}
