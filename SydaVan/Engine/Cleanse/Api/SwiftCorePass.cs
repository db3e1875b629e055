/*
 * Describes one pass: a description, an id and its datasets as web suppress client response
 * objects. The parameterless constructor starts with an empty dataset list, while the other
 * constructor stores the given list as is, even when null.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace SydaVan.Engine.Cleanse.Api {
    public class SwiftCorePass {
        public string Description { get; set; }
        public Guid Id { get; set; }

        public List<IWebSuppressClient.Models.DataSetRequestResponse> Datasets { get; set; } = new List<IWebSuppressClient.Models.DataSetRequestResponse>();

        public SwiftCorePass() {
        }

        public SwiftCorePass(string description, Guid id, List<IWebSuppressClient.Models.DataSetRequestResponse> datasets) {
            this.Description = description;
            this.Id = id;
            this.Datasets = datasets;
        }
    }
}
