/*
 * Adds expand and collapse settings for Windows Forms layout groups, which appear together under
 * "Expandable group" in the model editor. Groups start expanded and expandable, with header
 * buttons and caption text placed where the control puts them by default and the caption aligned
 * near.
 */
using DevExpress.ExpressApp.Model;
using System.ComponentModel;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Utils;

namespace NorneVio.Module.Win.Extenders
{
    public interface IModelWinLayoutGroupExtender {
        [DefaultValue(true), Category("Expandable group")]
        bool Expanded { get; set; }
        [DefaultValue(true), Category("Expandable group")]
        bool Expandable { get; set; }
        [DefaultValue(GroupElementLocation.Default), Category("Expandable group")]
        GroupElementLocation HeaderButtonsLocation { get; set; }
        [DefaultValue(Locations.Default), Category("Expandable group")]
        Locations TextLocation { get; set; }
        [DefaultValue(HorzAlignment.Near), Category("Expandable group")]
        HorzAlignment CaptionHAlignment { get; set; }
    }
}
