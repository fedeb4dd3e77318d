<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.PCWebPackage.WC_CaptureUI" %>
<h3 id="capturetieude"></h3>
<div id="img" runat="server"></div>
<p><a id="captureimglink" href="#">Mở ảnh</a></p>
<div id="captureduongdi"></div>
<script type="text/javascript">
    document.getElementById('capturetieude').innerHTML = WC_CaptureUI.getDivTieuDe().value;
    document.getElementById('captureduongdi').innerHTML = WC_CaptureUI.getDivDuongDi().value;
    document.getElementById('captureimglink').href = '../../' + (WC_CaptureUI.getImgAddress().value || '');
</script>
