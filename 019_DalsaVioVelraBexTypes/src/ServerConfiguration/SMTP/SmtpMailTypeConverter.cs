/*
 * Gives SmtpMail objects a one-way string form: conversion from any source type is refused, and
 * conversion to string prefers the mail's Name and falls back to its Address.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.ServerConfiguration.SMTP
{
  public sealed class SmtpMailTypeConverter : CustomTypeConverter
  {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
    {
      SmtpMail server = value as SmtpMail;
      if(server != null && destinationType == typeof(string))
      {
        // A null or empty Name falls through to Address, so an unnamed entry still yields some
        // text.
        if(!(String.IsNullOrEmpty(server.Name)))
        {
          return server.Name;
        }
        return server.Address;
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
