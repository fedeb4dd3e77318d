<%@ Control Language="C#" AutoEventWireup="true" Inherits="BusMapProject.BUS.GUI.WC_CreateBusStopConnectionUI" %>

