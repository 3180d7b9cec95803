/*
 * Gives SmtpServer a one-way string form for display: conversion from any source type is refused,
 * conversion to string returns the server's Address, and other requests go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.ServerConfiguration.SMTP
{
  public sealed class SmtpServerTypeConverter : CustomTypeConverter
  {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
    {
      SmtpServer server = value as SmtpServer;
      if(server != null && destinationType == typeof(string))
      {
        return server.Address;
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
