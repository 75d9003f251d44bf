// Stand-in for the UI kit's extended NGUI button: nothing beyond NGUI's button.
public class UIButtonExtended : UIButton { }
