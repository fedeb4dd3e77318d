<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.WC_UserLogUI" %>
<h3>Lịch sử chia sẻ</h3>
<div id="table" runat="server"></div>
