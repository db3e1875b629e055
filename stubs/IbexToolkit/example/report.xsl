<?xml version="1.0" encoding="utf-8"?>
<!--
  Stand-in for the IBEX PDF toolkit: the plainest report stylesheet, written from its caller
  (CleanseApi.WriteXmlStats writes the stats XML, PdfReportGenerator hands it with this file to
  PdfTransform.Html2Pdf). The element names of the stats XML come from the hidden string table,
  so this stylesheet names none of them: it walks the document and shows a title, then every
  element as a "name: value" line (elements that hold other elements as headings, their
  attributes as "@name: value" lines). The generator passes an extension object under the
  namespace URI "xslDate" whose Year() gives the current year.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:d="xslDate"
                exclude-result-prefixes="d">

  <xsl:output method="html" encoding="utf-8" indent="yes"/>

  <xsl:template match="/">
    <html>
      <head>
        <title>Cleanse report</title>
      </head>
      <body>
        <h1>Cleanse report</h1>
        <p>Year: <xsl:value-of select="d:Year()"/></p>
        <xsl:apply-templates select="*"/>
      </body>
    </html>
  </xsl:template>

  <!-- An element that holds other elements: a heading with its path, then its contents. -->
  <xsl:template match="*[*]">
    <h2>
      <xsl:for-each select="ancestor-or-self::*">
        <xsl:if test="position() &gt; 1"> / </xsl:if>
        <xsl:value-of select="name()"/>
      </xsl:for-each>
    </h2>
    <xsl:apply-templates select="@*"/>
    <xsl:apply-templates select="*"/>
  </xsl:template>

  <!-- An element with a value only: one "name: value" line. -->
  <xsl:template match="*">
    <p><xsl:value-of select="name()"/>: <xsl:value-of select="."/></p>
    <xsl:apply-templates select="@*"/>
  </xsl:template>

  <xsl:template match="@*">
    <p>@<xsl:value-of select="name()"/>: <xsl:value-of select="."/></p>
  </xsl:template>

</xsl:stylesheet>
