<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.AdminPackage.WC_BusStopImportResultUI" %>
<div id="Label1" runat="server"></div>
<asp:Label ID="lb1" runat="server" />
<div id="table" runat="server"></div>
